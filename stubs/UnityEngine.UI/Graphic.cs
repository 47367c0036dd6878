// Stand-in for UnityEngine.UI's graphics: Graphic (colour, rectTransform, CrossFadeAlpha), Text and Image.
// Nothing is drawn; the faded alpha is kept apart from color.a for the host's display.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [NonSerialized] private float fadeFrom = 1, fadeTo = 1, fadeStart, fadeDuration;
        [NonSerialized] private bool fadeUnscaled;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        // As Unity's RequireComponent: a graphic's object gets a RectTransform.
        internal override void OnAdded() => gameObject.AddComponent<RectTransform>();

        public RectTransform rectTransform => (RectTransform)transform;

        // The alpha CrossFadeAlpha renders with: moves linearly from where it was to the target over the duration.
        public float crossFadeAlphaValue
        {
            get
            {
                if (fadeDuration <= 0)
                    return fadeTo;
                float t = ((fadeUnscaled ? Time.unscaledTime : Time.time) - fadeStart) / fadeDuration;
                return fadeFrom + (fadeTo - fadeFrom) * Math.Clamp(t, 0f, 1f);
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = crossFadeAlphaValue;
            fadeTo = alpha;
            fadeDuration = duration;
            fadeUnscaled = ignoreTimeScale;
            fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time;
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public int fontSize = 14;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }

        // One line per '\n'-separated line, each fontSize high (no wrapping).
        public virtual float preferredHeight => m_Text.Length == 0 ? 0 : m_Text.Split('\n').Length * fontSize;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
