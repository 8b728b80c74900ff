// Stand-in for Unity's UnityEngine.UI.VerticalLayoutGroup: stacks its active children from the
// top of its rect downwards, `spacing` apart, centred across the width (Unity's default layout of
// equal-width children). Laid out each LateUpdate, where Unity lays out before drawing.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private float m_Spacing = 0;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        private void LateUpdate()
        {
            RectTransform rt = transform as RectTransform;
            float top = rt.sizeDelta.y / 2;
            for (int i = 0; i < rt.childCount; i++)
            {
                RectTransform child = rt.GetChild(i) as RectTransform;
                if (!child.gameObject.activeSelf)
                    continue;
                child.anchoredPosition = new Vector2(0, top - child.sizeDelta.y / 2);
                top -= child.sizeDelta.y + m_Spacing;
            }
        }
    }
}
