using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A brush that paints its replace texture onto the model: while dragged, every painter in
/// _arrayPainter scribbles at its tip. When check.Progress reaches completeProgress, onComplete is
/// raised once, until ClearCheckData.
/// </summary>
public class ScribbleTool : BaseTool
{
    [Tooltip("Painters drawn together; empty slots are skipped.")]
    public RenderTexturePainter[] _arrayPainter = new RenderTexturePainter[3];
    public PaintCompleteChecker check;
    [Tooltip("Progress at which the tool is done.")]
    public float completeProgress = 0.9f;

    public UnityEvent<ScribbleTool> onBeginDrag = new UnityEvent<ScribbleTool>();
    public UnityEvent<ScribbleTool> onComplete = new UnityEvent<ScribbleTool>();

    protected bool m_isComplete;

    /// <summary>
    /// The texture the painters draw (their sourceTexture).
    /// </summary>
    public void SetReplaceTexture(Texture2D texture)
    {
        for (int i = 0; i < _arrayPainter.Length; i++)
        {
            if (_arrayPainter[i] != null)
            {
                _arrayPainter[i].sourceTexture = texture;
            }
        }
    }

    /// <summary>
    /// Ends the painters' strokes, so the next drag starts a new one.
    /// </summary>
    public void ResetPainter()
    {
        for (int i = 0; i < _arrayPainter.Length; i++)
        {
            if (_arrayPainter[i] != null)
            {
                _arrayPainter[i].EndDraw();
            }
        }
    }

    public void ClearCheckData()
    {
        check.Reset();
        m_isComplete = false;
    }

    protected override void OnToolBeginDrag()
    {
        base.OnToolBeginDrag();
        onBeginDrag.Invoke(this);
    }

    protected override void OnToolDrag()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(TipPosition);
        for (int i = 0; i < _arrayPainter.Length; i++)
        {
            if (_arrayPainter[i] != null)
            {
                _arrayPainter[i].paintType = RenderTexturePainter.PaintType.Scribble;
                _arrayPainter[i].Drawing(screenPos);
            }
        }
        if (!m_isComplete && check.Progress >= completeProgress)
        {
            m_isComplete = true;
            onComplete.Invoke(this);
        }
    }

    protected override void OnToolEndDrag()
    {
        base.OnToolEndDrag();
        ResetPainter();
    }
}
