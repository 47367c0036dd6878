// Stand-in for UnityEngine.UI's layout groups and LayoutRebuilder: a rebuild sizes Texts to their lines
// and lays a horizontal group's active children out left to right.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        internal override void OnAdded() => gameObject.AddComponent<RectTransform>();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public static class LayoutRebuilder
    {
        // Children first, then this rect: a Text gets height = its lines x line height (width kept);
        // a HorizontalLayoutGroup puts each active child at x = widths and spacings before it.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            for (int i = 0; i < layoutRoot.childCount; i++)
            {
                if (layoutRoot.GetChild(i) is RectTransform child && child.gameObject.activeInHierarchy)
                    ForceRebuildLayoutImmediate(child);
            }

            Text text = layoutRoot.GetComponent<Text>();
            if (text != null)
                layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, text.preferredHeight);

            HorizontalLayoutGroup group = layoutRoot.GetComponent<HorizontalLayoutGroup>();
            if (group == null)
                return;
            float x = 0;
            for (int i = 0; i < layoutRoot.childCount; i++)
            {
                if (layoutRoot.GetChild(i) is RectTransform child && child.gameObject.activeInHierarchy)
                {
                    child.anchoredPosition = new Vector2(x, child.anchoredPosition.y);
                    x += child.sizeDelta.x + group.spacing;
                }
            }
        }
    }
}
