using DG.CustomAnimation;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A bottle that puts foam on the model: while dragged, its tip leaves foam sprites in
/// foamAddContainer near the check points and covers them. When all are covered, onComplete is
/// raised once, until ResetCheck or ClearFoamData.
/// </summary>
public class FoamTool : BaseTool
{
    [Tooltip("Foam sprites are added here.")]
    public Transform foamAddContainer;
    public ScribbleCheckData checkData;

    public Sprite foamSprite;
    public int foamSortingOrder = 10;
    [Tooltip("Least distance between two foam sprites (world units).")]
    public float foamStep = 0.15f;
    [Tooltip("Check points this close to the tip (world units) get covered.")]
    public float coverRadius = 0.5f;

    public UnityEvent<FoamTool> onBeginDrag = new UnityEvent<FoamTool>();
    public UnityEvent onEndDrag = new UnityEvent();
    public UnityEvent<FoamTool> onComplete = new UnityEvent<FoamTool>();

    private bool m_isComplete;
    private bool m_hasLastFoam;
    private Vector3 m_lastFoamPosition;

    public void ResetCheck(ScribbleCheckData data)
    {
        checkData = data;
        ClearFoamData();
    }

    public void ClearFoamData()
    {
        checkData.ResetCheck();
        m_isComplete = false;
        m_hasLastFoam = false;
    }

    protected override void OnToolBeginDrag()
    {
        base.OnToolBeginDrag();
        m_hasLastFoam = false;
        onBeginDrag.Invoke(this);
    }

    protected override void OnToolDrag()
    {
        Vector3 tip = TipPosition;
        // Foam lands only on the area the check points span.
        if (!checkData.Cover(tip, coverRadius))
        {
            return;
        }
        if (!m_hasLastFoam || Vector2.Distance(tip, m_lastFoamPosition) >= foamStep)
        {
            AddFoam(tip);
        }
        if (!m_isComplete && checkData.IsAllCovered())
        {
            m_isComplete = true;
            onComplete.Invoke(this);
        }
    }

    protected override void OnToolEndDrag()
    {
        base.OnToolEndDrag();
        onEndDrag.Invoke();
    }

    void AddFoam(Vector3 pos)
    {
        GameObject foam = new GameObject("foam");
        foam.transform.SetParent(foamAddContainer);
        foam.transform.position = new Vector3(pos.x, pos.y, foamAddContainer.position.z);
        foam.transform.localScale = Vector3.one;
        SpriteRenderer sr = foam.AddComponent<SpriteRenderer>();
        sr.sprite = foamSprite;
        sr.sortingOrder = foamSortingOrder;
        m_hasLastFoam = true;
        m_lastFoamPosition = pos;
    }
}
