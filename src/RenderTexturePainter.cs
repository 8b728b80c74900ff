using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paints round brush strokes into its own canvas texture, shown on this object's SpriteRenderer
/// or RawImage. A screen point maps to the canvas through this object's rect (a sprite of the
/// canvas at 100 pixels a unit, or the RectTransform's rect), centred on its position. With a
/// maskTexture, only pixels where the mask's alpha is above 0 are painted.
/// </summary>
public class RenderTexturePainter : MonoBehaviour
{
    public enum PaintType
    {
        DrawLine,           // penColor
        DrawColorfulLine,   // the hue changes along the stroke
        Scribble,           // sourceTexture shows through
        Erase               // back to transparent
    }

    [Tooltip("Texture that Scribble paints; also sets the canvas size.")]
    public Texture2D sourceTexture;
    [Tooltip("Paint only where its alpha is above 0.")]
    public Texture2D maskTexture;
    public PaintType paintType = PaintType.DrawLine;
    public Color penColor = Color.white;
    [Tooltip("Brush radius in canvas pixels.")]
    public float brushSize = 16;
    [Tooltip("Canvas size when there is no sourceTexture or maskTexture.")]
    public int canvasWidth = 256;
    public int canvasHeight = 256;

    private Texture2D m_canvas;
    private Color[] m_pixels;
    private Texture2D m_cachedSource;
    private Color[] m_sourcePixels;
    private Texture2D m_cachedMask;
    private Color[] m_maskPixels;
    private bool m_isDrawing;
    private bool m_isDirty;
    private Vector2 m_lastPoint;
    private float m_hue;

    /// <summary>
    /// The texture painted into, made on first use.
    /// </summary>
    public Texture2D canvasTexture
    {
        get
        {
            if (m_canvas == null)
            {
                Init();
            }
            return m_canvas;
        }
    }

    private void Awake()
    {
        if (m_canvas == null)
        {
            Init();
        }
    }

    /// <summary>
    /// Makes a clear canvas the size of sourceTexture (else maskTexture, else canvasWidth x
    /// canvasHeight) and shows it.
    /// </summary>
    public void Init()
    {
        int width = canvasWidth;
        int height = canvasHeight;
        if (sourceTexture != null)
        {
            width = sourceTexture.width;
            height = sourceTexture.height;
        }
        else if (maskTexture != null)
        {
            width = maskTexture.width;
            height = maskTexture.height;
        }
        m_canvas = new Texture2D(width, height, TextureFormat.RGBA32, false);
        m_canvas.name = name + "_canvas";
        m_pixels = new Color[width * height];
        m_canvas.SetPixels(m_pixels);
        m_canvas.Apply();
        m_isDrawing = false;

        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr)
        {
            sr.sprite = Sprite.Create(m_canvas, new Rect(0, 0, width, height), Vector2.one * 0.5f);
        }
        RawImage raw = GetComponent<RawImage>();
        if (raw)
        {
            raw.texture = m_canvas;
        }
    }

    /// <summary>
    /// Paints from the stroke's last point to screenPos; the first call of a stroke paints a dot.
    /// </summary>
    public void Drawing(Vector3 screenPos)
    {
        Texture2D canvas = canvasTexture;
        if (m_cachedSource != sourceTexture)
        {
            m_cachedSource = sourceTexture;
            m_sourcePixels = sourceTexture != null ? sourceTexture.GetPixels() : null;
        }
        if (m_cachedMask != maskTexture)
        {
            m_cachedMask = maskTexture;
            m_maskPixels = maskTexture != null ? maskTexture.GetPixels() : null;
        }

        Vector2 point = ScreenToCanvas(screenPos);
        if (!m_isDrawing)
        {
            m_isDrawing = true;
            Stamp(point);
        }
        else
        {
            // Dots a quarter of the brush apart make a solid line.
            float step = Mathf.Max(1f, brushSize * 0.25f);
            int count = Mathf.CeilToInt(Vector2.Distance(m_lastPoint, point) / step);
            for (int i = 1; i <= count; i++)
            {
                Stamp(Vector2.Lerp(m_lastPoint, point, (float)i / count));
            }
        }
        m_lastPoint = point;

        if (m_isDirty)
        {
            m_isDirty = false;
            canvas.SetPixels(m_pixels);
            canvas.Apply();
        }
    }

    public void EndDraw()
    {
        m_isDrawing = false;
    }

    public void ClearCanvas()
    {
        Texture2D canvas = canvasTexture;
        System.Array.Clear(m_pixels, 0, m_pixels.Length);
        canvas.SetPixels(m_pixels);
        canvas.Apply();
        m_isDrawing = false;
    }

    Vector2 ScreenToCanvas(Vector3 screenPos)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
        world.z = transform.position.z;
        Vector3 local = transform.InverseTransformPoint(world);
        int width = m_canvas.width;
        int height = m_canvas.height;
        RectTransform rect = transform as RectTransform;
        Vector2 size = rect != null ? rect.sizeDelta : new Vector2(width / 100f, height / 100f);
        return new Vector2((local.x / size.x + 0.5f) * width, (local.y / size.y + 0.5f) * height);
    }

    void Stamp(Vector2 center)
    {
        int width = m_canvas.width;
        int height = m_canvas.height;
        Color color = penColor;
        if (paintType == PaintType.DrawColorfulLine)
        {
            color = HueColor(m_hue);
            m_hue = (m_hue + 0.01f) % 1f;
        }

        int minX = Mathf.Max(0, Mathf.FloorToInt(center.x - brushSize));
        int maxX = Mathf.Min(width - 1, Mathf.CeilToInt(center.x + brushSize));
        int minY = Mathf.Max(0, Mathf.FloorToInt(center.y - brushSize));
        int maxY = Mathf.Min(height - 1, Mathf.CeilToInt(center.y + brushSize));
        float sqrRadius = brushSize * brushSize;
        for (int y = minY; y <= maxY; y++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                float dx = x + 0.5f - center.x;
                float dy = y + 0.5f - center.y;
                if (dx * dx + dy * dy > sqrRadius)
                {
                    continue;
                }
                if (m_maskPixels != null && Sample(m_maskPixels, maskTexture, x, y).a <= 0f)
                {
                    continue;
                }
                int i = y * width + x;
                switch (paintType)
                {
                    case PaintType.Scribble:
                        m_pixels[i] = Sample(m_sourcePixels, sourceTexture, x, y);
                        break;
                    case PaintType.Erase:
                        m_pixels[i] = Color.clear;
                        break;
                    default:
                        m_pixels[i] = color;
                        break;
                }
                m_isDirty = true;
            }
        }
    }

    // The texture's pixel at the same place as canvas pixel (x, y), whatever its size.
    Color Sample(Color[] pixels, Texture2D texture, int x, int y)
    {
        int tx = x * texture.width / m_canvas.width;
        int ty = y * texture.height / m_canvas.height;
        return pixels[ty * texture.width + tx];
    }

    // A fully bright colour of hue h (0..1).
    static Color HueColor(float h)
    {
        float r = Mathf.Clamp01(Mathf.Abs(h * 6f - 3f) - 1f);
        float g = Mathf.Clamp01(2f - Mathf.Abs(h * 6f - 2f));
        float b = Mathf.Clamp01(2f - Mathf.Abs(h * 6f - 4f));
        return new Color(r, g, b, 1f);
    }
}
