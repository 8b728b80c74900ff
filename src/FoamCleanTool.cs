using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A shower that rinses the foam of foamTool: while dragged, foam within cleanRadius of its tip
/// goes. When it has rinsed some and none is left, onComplete is raised once.
/// </summary>
public class FoamCleanTool : BaseTool
{
    [Tooltip("The foam tool whose foam this rinses.")]
    public FoamTool foamTool;
    [Tooltip("Foam this close to the tip (world units) is rinsed.")]
    public float cleanRadius = 0.5f;

    public UnityEvent<FoamCleanTool> onComplete = new UnityEvent<FoamCleanTool>();

    private bool m_hasCleaned;

    protected override void OnToolDrag()
    {
        Vector2 tip = TipPosition;
        Transform container = foamTool.foamAddContainer;
        int left = 0;
        for (int i = 0; i < container.childCount; i++)
        {
            GameObject foam = container.GetChild(i).gameObject;
            // Destroyed foam stays a child until the frame ends, so it is hidden first.
            if (!foam.activeSelf)
            {
                continue;
            }
            if (Vector2.Distance(foam.transform.position, tip) <= cleanRadius)
            {
                foam.SetActive(false);
                Destroy(foam);
                m_hasCleaned = true;
            }
            else
            {
                left++;
            }
        }
        if (m_hasCleaned && left == 0)
        {
            m_hasCleaned = false;
            onComplete.Invoke(this);
        }
    }
}
