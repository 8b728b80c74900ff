// Stand-in for Unity's UnityEngine.UI.RawImage: a UI element showing a texture (kept, not drawn).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public Texture mainTexture
        {
            get { return m_Texture; }
        }

        // The rect takes the texture's pixel size (1 UI unit = 1 pixel).
        public void SetNativeSize()
        {
            if (m_Texture == null)
                return;
            rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
        }
    }
}
