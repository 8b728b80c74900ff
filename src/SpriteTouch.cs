using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tap on a world sprite: press and release on its collider with little movement raises
/// onClick. Only the top collider under the pointer counts.
/// </summary>
public class SpriteTouch : MonoBehaviour
{
    // A press that moves more pixels than this is not a tap.
    private const float MAX_MOVE = 20;

    public UnityEvent onClick = new UnityEvent();

    private bool m_isDown;
    private Vector3 m_downPosition;

    private void OnDisable()
    {
        m_isDown = false;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_isDown = !BlockLayer.IsShowing && !InputUtil.CheckMouseOnUI() && IsTopHit();
            m_downPosition = Input.mousePosition;
        }
        else if (m_isDown && Input.GetMouseButtonUp(0))
        {
            m_isDown = false;
            if ((Input.mousePosition - m_downPosition).magnitude <= MAX_MOVE)
            {
                onClick.Invoke();
            }
        }
    }

    bool IsTopHit()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        var hits = Physics2D.RaycastAll(point, Vector2.zero);
        return hits.Length > 0 && hits[0].collider.gameObject == gameObject;
    }
}
