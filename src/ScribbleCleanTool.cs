using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A shower that washes paint off: while dragged, every painter in painterCanvas erases at its
/// tip. When check.Progress (counted from the caller's check.Reset) reaches completeProgress,
/// onComplete is raised once, until ResetStatus. onEndDrag is raised when a drag ends.
/// </summary>
public class ScribbleCleanTool : BaseTool
{
    [Tooltip("Painters erased together; empty slots are skipped.")]
    public RenderTexturePainter[] painterCanvas = new RenderTexturePainter[1];
    public PaintCompleteChecker check;
    [Tooltip("Progress at which the tool is done.")]
    public float completeProgress = 0.8f;

    public UnityEvent<ScribbleCleanTool> onEndDrag = new UnityEvent<ScribbleCleanTool>();
    public UnityEvent<ScribbleCleanTool> onComplete = new UnityEvent<ScribbleCleanTool>();

    private bool m_isComplete;

    public void ResetStatus()
    {
        m_isComplete = false;
    }

    protected override void OnToolDrag()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(TipPosition);
        for (int i = 0; i < painterCanvas.Length; i++)
        {
            if (painterCanvas[i] != null)
            {
                painterCanvas[i].paintType = RenderTexturePainter.PaintType.Erase;
                painterCanvas[i].Drawing(screenPos);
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
        for (int i = 0; i < painterCanvas.Length; i++)
        {
            if (painterCanvas[i] != null)
            {
                painterCanvas[i].EndDraw();
            }
        }
        onEndDrag.Invoke(this);
    }
}
