// Stand-in for Unity's UnityEngine.UI.Graphic: a UI element's colour, material and whether the
// pointer hits it (raycastTarget). Nothing is drawn; EventSystem hit-tests these.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] private Material m_Material;

        // Pointer events are delivered once any UI element exists, whether or not a scene has an
        // EventSystem.
        static Graphic()
        {
            EventSystem.Hook();
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
