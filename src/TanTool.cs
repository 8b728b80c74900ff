using UnityEngine;

/// <summary>
/// The tan cream: a ScribbleTool whose painters are the chosen model's body painters. Its check is
/// the checker beside _arrayPainter[0]. While it works the squeezed bottle and the liquid show,
/// and the cream shows on the body until the tan is done.
/// </summary>
public class TanTool : ScribbleTool
{
    public GameObject _bottleSqueeze;
    public GameObject _liquid;
    public GameObject _cream;

    protected override void OnToolBeginDrag()
    {
        // The view swaps the painters for each model, so the check follows the first painter.
        PaintCompleteChecker painterCheck = _arrayPainter[0].GetComponent<PaintCompleteChecker>();
        if (painterCheck != check)
        {
            check = painterCheck;
            m_isComplete = false;
        }
        _bottleSqueeze.SetActive(true);
        _liquid.SetActive(true);
        base.OnToolBeginDrag();
    }

    protected override void OnToolDrag()
    {
        base.OnToolDrag();
        _cream.SetActive(!m_isComplete);
    }

    protected override void OnToolEndDrag()
    {
        _bottleSqueeze.SetActive(false);
        _liquid.SetActive(false);
        base.OnToolEndDrag();
    }
}
