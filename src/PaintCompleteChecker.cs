using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Beside a RenderTexturePainter: tells how much of its canvas has changed since Reset, from a
/// grid of sample pixels inside the painter's mask.
/// </summary>
public class PaintCompleteChecker : MonoBehaviour
{
    [Tooltip("Sample points along each side of the canvas.")]
    public int gridSize = 10;

    private RenderTexturePainter m_painter;
    private Texture2D m_canvas;
    private int[] m_sampleX;
    private int[] m_sampleY;
    private Color[] m_startColors;

    /// <summary>
    /// Share (0..1) of the sample pixels that differ from what they were at Reset.
    /// </summary>
    public float Progress
    {
        get
        {
            // A painter that made a new canvas (Init) starts the count again.
            if (m_canvas == null || m_canvas != Painter.canvasTexture)
            {
                Reset();
            }
            if (m_startColors.Length == 0)
            {
                return 0;
            }
            int changed = 0;
            for (int i = 0; i < m_startColors.Length; i++)
            {
                if (m_canvas.GetPixel(m_sampleX[i], m_sampleY[i]) != m_startColors[i])
                {
                    changed++;
                }
            }
            return (float)changed / m_startColors.Length;
        }
    }

    RenderTexturePainter Painter
    {
        get
        {
            if (m_painter == null)
            {
                m_painter = GetComponent<RenderTexturePainter>();
            }
            return m_painter;
        }
    }

    /// <summary>
    /// Takes the canvas as it is now as the start of the count.
    /// </summary>
    public void Reset()
    {
        m_canvas = Painter.canvasTexture;
        Texture2D mask = Painter.maskTexture;
        int width = m_canvas.width;
        int height = m_canvas.height;
        var xs = new List<int>();
        var ys = new List<int>();
        for (int gy = 0; gy < gridSize; gy++)
        {
            for (int gx = 0; gx < gridSize; gx++)
            {
                int x = (int)((gx + 0.5f) * width / gridSize);
                int y = (int)((gy + 0.5f) * height / gridSize);
                // Points outside the mask can never be painted, so they do not count.
                if (mask != null && mask.GetPixel(x * mask.width / width, y * mask.height / height).a <= 0f)
                {
                    continue;
                }
                xs.Add(x);
                ys.Add(y);
            }
        }
        m_sampleX = xs.ToArray();
        m_sampleY = ys.ToArray();
        m_startColors = new Color[m_sampleX.Length];
        for (int i = 0; i < m_startColors.Length; i++)
        {
            m_startColors[i] = m_canvas.GetPixel(m_sampleX[i], m_sampleY[i]);
        }
    }
}
