// Stand-in for UnityEngine's rendering side: Camera (perspective, the projection math is real), Renderer,
// SpriteRenderer, SpriteMask, TrailRenderer, ParticleSystem, Animator, CanvasGroup and Sprite. Nothing is
// drawn; they keep the state that is set.
using System;

namespace UnityEngine
{
    // Looks along its forward (+z unrotated); fieldOfView is vertical in degrees; screen origin is bottom-left.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public float aspect => (float)Screen.width / Screen.height;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.ActiveComponents<Camera>())
                    if (c.enabled && c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        private float HalfHeight(float depth) => depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        // Pixels, z = depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3((v.x / (h * aspect) + 1) * Screen.width / 2, (v.y / h + 1) * Screen.height / 2, v.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var v = new Vector3((position.x * 2 / Screen.width - 1) * h * aspect, (position.y * 2 / Screen.height - 1) * h, position.z);
            return transform.position + transform.rotation * v;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class SpriteMask : Renderer
    {
        public int frontSortingOrder, backSortingOrder;
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        private bool emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        // A view on the system: setting enabled on a copy changes the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class Sprite : Object
    {
        // A blank placeholder with just a name.
        public static Sprite Create(string name) => new Sprite { name = name };
    }
}
