/*
 * Pans a background sideways between limits taken from the screen, either by a mouse drag that
 * starts on this object's collider or by automatic back-and-forth movement. Start works out local
 * x limits from the camera's screen corners, places the target at the newest unlocked level's
 * child or at the spot saved on a previous visit, then stores the limits as world x values. Every
 * LateUpdate, DoMoving handles press, drag and release in that order and then the automatic step.
 * Static fields written in OnDestroy carry the last x and direction into the next instance's
 * Start. A release after more than 10 pixels of horizontal travel sets the automatic direction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BgController : MonoBehaviour {
    public enum MoveDirect {
        Left,
        Right
    }

    [Tooltip("拖动的对象，默认为自己.")]
    public Transform dragTarget;

    [Tooltip("如果为null，则使用mainCamera.")]
    public Camera rayCastCamera;

    /// <summary>
    /// Set on the first held frame of a press and cleared on release, so OnMouseBeginDrag runs once
    /// per drag.
    /// </summary>
    bool isDragging;

    //如果操作对象bg的y轴不是固定的，使用mouseDrag前要记录初始y轴值
    float fixedY = 0;
    private MoveDirect moveDirect;

    /// <summary>
    /// Screen position of the target at press time; its z is reused as the depth for every later
    /// ScreenToWorldPoint call.
    /// </summary>
    private Vector3 screenSpacePosition;

    /// <summary>
    /// Gap between the target and the pointer's world point at press, added back while dragging so
    /// the target keeps its place under the pointer.
    /// </summary>
    private Vector3 dragOffset;

    private Vector3 lastScreenToWorldPoint;
    /// <summary>
    /// Pointer position at press, compared with the release position to pick a direction.
    /// </summary>
    private Vector3 curMousePosition;
    private float moveSpeed = 0.5f;
    public bool dragCheckUGUI = true;

    [Tooltip("射线检测的Layer")]
    public LayerMask dragRayCastMask = -1;

    public bool dragIgnoreTop = true;
    private bool isStop;
    public bool isAutoMove;
    private bool isDown;
    /// <summary>
    /// World-space x limits set at the end of Start and shared by dragging and automatic movement.
    /// </summary>
    private float m_minX;
    private float m_maxX;

    public Transform car;

    /// <summary>
    /// Static, so these outlive this component; OnDestroy writes them and the next Start reads
    /// them.
    /// </summary>
    private static bool isEnteredMap = false;
    private static float lastX;
    private static MoveDirect lastDirect;

    private bool canDrag = true;

    [SerializeField]
    private UnityEngine.Events.UnityEvent onTouchDragBg;
    [SerializeField]
    private UnityEngine.Events.UnityEvent onEndTouchBg;

    private void Start() {
        if (!dragTarget)
            dragTarget = transform;
        if (!rayCastCamera)
            rayCastCamera = Camera.main;
        fixedY = dragTarget.position.y;

        // Bottom-left and top-right screen corners in the parent's local space; for example left.x
        // = -5 and right.x = 5 give limits of -4.785 and 4.785.
        Vector3 left = transform.parent.InverseTransformPoint(Camera.main.ScreenToWorldPoint(Vector3.zero));
        Vector3 right = transform.parent.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height)));
        float minLocalX = right.x - 9.785f;
        float maxLocalX = left.x + 9.785f;

        int unlockLevel = UnlockManager.instance.GetUnlockMapLevel();

        // Below 8 the unlock level is used as a child index, so the object needs at least
        // unlockLevel + 1 children.
        if (unlockLevel < 8) {
            Transform levelRoot = transform.GetChild(unlockLevel);
            // Negating the child's local x shifts the background so that child sits near the
            // parent's origin; a child at x = 3 gives posX = -3, which is then clamped to the
            // limits.
            float posX = -levelRoot.localPosition.x;
            if (posX < minLocalX) {
                posX = minLocalX;
            } else if (posX > maxLocalX) {
                posX = maxLocalX;
            }

            dragTarget.localPosition = new Vector3(posX, 0);

            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(levelRoot.position);

            // Automatic movement starts only after ReadyMove's 2-second wait.
            StartCoroutine(ReadyMove());
        } else {
            // On a later visit the saved x and direction come back; the first visit starts at the
            // maximum limit.
            if (isEnteredMap) {
                moveDirect = lastDirect;
                dragTarget.localPosition = new Vector3(lastX, 0);
            } else {
                dragTarget.localPosition = new Vector3(maxLocalX, 0);
            }

            isAutoMove = true;
        }

        // The local limits become world x values here, and every later comparison uses world
        // space.
        Vector3 minWorld = dragTarget.parent.TransformPoint(new Vector3(minLocalX, transform.localPosition.y));
        Vector3 maxWorld = dragTarget.parent.TransformPoint(new Vector3(maxLocalX, transform.localPosition.y));

        m_minX = minWorld.x;
        m_maxX = maxWorld.x;


        // The car moves linearly to local x 11.64 over 8 seconds and restarts from its start
        // position forever.
        car.DOLocalMoveX(11.64f, 8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    private IEnumerator ReadyMove() {
        yield return new WaitForSeconds(2f);
        isAutoMove = true;
    }

    private void LateUpdate() {
        DoMoving();
    }

    public void DoMoving() {
        if (isStop) {
            return;
        }

        // Input is skipped while two or more touches are down, but automatic movement below still
        // runs.
        if (Input.touchCount < 2) {
            if (Input.GetMouseButtonDown(0)) {
                if (!isDown && !InputUtil.isOnUI) {
                    if (dragCheckUGUI && InputUtil.CheckMouseOnUI()) {
                        return;
                    }

                    // A zero-length cast at the pointer's world point returns the colliders under
                    // it.
                    var hits = Physics2D.RaycastAll(rayCastCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,
                        0, dragRayCastMask);
                    if (hits != null && hits.Length > 0) {
                        for (int i = 0; i < hits.Length; i++) {
                            if ((hits[i].collider.gameObject == gameObject)) {
                                isDown = true;
                                screenSpacePosition = rayCastCamera.WorldToScreenPoint(dragTarget.position);
                                // Only the pointer's screen x is taken; fixedY is passed as the y
                                // value and the depth comes from the press, so vertical pointer
                                // motion has no effect.
                                lastScreenToWorldPoint = rayCastCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, fixedY, screenSpacePosition.z));
                                dragOffset = dragTarget.position - lastScreenToWorldPoint;
                                curMousePosition = Input.mousePosition;
                                break;
                            }
                            else if (dragIgnoreTop) {
                                break;
                            }
                        }
                    }
                }
            } else if (isDown && Input.GetMouseButton(0)) {
                OnMouseDragHandler();
            } else if (isDown && Input.GetMouseButtonUp(0)) {
                OnMouseUpHandler();
            }
        }

        if (isAutoMove) {
            AutoMoveBg();
        }
    }

    /// <summary>
    /// Moves moveSpeed units per second; at 0.02 s per frame that is 0.01 a frame. The direction
    /// flips only after x has passed a limit, so the target can overshoot by one step.
    /// </summary>
    private void AutoMoveBg() {
        switch (moveDirect) {
            case MoveDirect.Left:
                dragTarget.Translate(Vector3.left * Time.deltaTime * moveSpeed);
                if (dragTarget.position.x < m_minX) {
                    moveDirect = MoveDirect.Right;
                }

                break;
            case MoveDirect.Right:
                dragTarget.Translate(Vector3.right * Time.deltaTime * moveSpeed);
                if (dragTarget.position.x > m_maxX) {
                    moveDirect = MoveDirect.Left;
                }

                break;

            default:
                break;
        }
    }

    private void OnMouseBeginDrag() {
        if (!this.enabled || !isDown) {
            return;
        }

        canDrag = true;
        isDragging = true;
    }

    public void OnMouseDragHandler() {
        if (this.enabled && !isDragging) {
            OnMouseBeginDrag();
        }

        if (!this.enabled || !isDown) {
            return;
        }

        SetBgPosition();
        onTouchDragBg.Invoke();
    }

    /// <summary>
    /// Release sets the final position and then the direction: a press at x 300 and release at 280
    /// gives 20 &gt; 10, so Left; travel within ±10 keeps the current direction.
    /// </summary>
    private void OnMouseUpHandler() {
        if (!this.enabled || !isDown) {
            return;
        }

        isDown = false;
        isDragging = false;
        SetBgPosition();
        if (curMousePosition.x - Input.mousePosition.x > 10) {
            moveDirect = MoveDirect.Left;
        } else if (curMousePosition.x - Input.mousePosition.x < -10) {
            moveDirect = MoveDirect.Right;
        }

        onEndTouchBg.Invoke();
    }

    /// <summary>
    /// Clamps x to the world limits; the two-argument Vector3 also sets z to 0.
    /// </summary>
    private void SetBgPosition() {
        Vector3 nowScreenToWorldPoint = rayCastCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, fixedY, screenSpacePosition.z));
        Vector3 newPos = nowScreenToWorldPoint + dragOffset;
        if (newPos.x > m_maxX) {
            newPos = new Vector3(m_maxX, newPos.y);
        } else if (newPos.x < m_minX) {
            newPos = new Vector3(m_minX, newPos.y);
        }

        dragTarget.position = newPos;
    }

    /// <summary>
    /// Stops both input handling and automatic movement for the rest of this instance's life.
    /// </summary>
    public void Stop() {
        isStop = true;
    }

    protected void OnDestroy() {
        isEnteredMap = true;
        lastX = dragTarget.localPosition.x;
        lastDirect = moveDirect;
    }
}
