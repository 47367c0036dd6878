// Stand-in for the Spine Unity runtime: SkeletonAnimation advances its AnimationState in Update; the
// skeleton data comes from the scene (a placeholder with animation names, durations and events).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonData skeletonData;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1;
        [System.NonSerialized] private Spine.AnimationState state;

        // Made from skeletonData on first use, so it works before this component's own Awake.
        public Spine.AnimationState AnimationState => state ??= new Spine.AnimationState(skeletonData);

        private void Update()
        {
            state?.Update(Time.deltaTime * timeScale);
        }
    }

    public class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
        public string startsWith = "";
        public bool includeNone = true;
        public bool fallbackToTextField;
    }

    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }
}
