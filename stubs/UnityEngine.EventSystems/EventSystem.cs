// Stand-in for Unity's UnityEngine.EventSystems.EventSystem with its input module: each frame
// (Engine.EarlyUpdate) it hit-tests the pointer against the UI Graphics and sends the pointer and
// drag events, whether or not a scene holds an EventSystem object.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_Current;
        private static PointerEventData s_Pointer;
        private static Vector2 s_LastPosition;

        static EventSystem()
        {
            Engine.EarlyUpdate += ProcessPointer;
            Engine.OnReset += () =>
            {
                s_Current = null;
                s_Pointer = null;
            };
        }

        // Called by Graphic so that the frame hook exists as soon as any UI does.
        internal static void Hook()
        {
        }

        // A scene without an EventSystem object gets one made on first use, as Unity's editor adds.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        private void OnEnable()
        {
            s_Current = this;
        }

        public bool IsPointerOverGameObject()
        {
            Vector3 mouse = Input.mousePosition;
            return Raycast(new Vector2(mouse.x, mouse.y)).gameObject != null;
        }

        // The pointer is handled as a finger, as on the phone the game is made for: it exists from
        // press to release, so it enters the object under it when pressed and leaves on release.
        private static void ProcessPointer()
        {
            Vector3 mouse = Input.mousePosition;
            Vector2 position = new Vector2(mouse.x, mouse.y);
            bool down = Input.GetMouseButtonDown(0);
            if (down)
            {
                s_Pointer = new PointerEventData(s_Current);
                s_LastPosition = position;
            }
            PointerEventData data = s_Pointer;
            if (data == null || (!down && !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)))
                return;
            data.delta = new Vector2(position.x - s_LastPosition.x, position.y - s_LastPosition.y);
            data.position = position;
            s_LastPosition = position;
            RaycastResult hit = Raycast(position);
            data.pointerCurrentRaycast = hit;
            GameObject over = hit.gameObject;

            if (down)
            {
                ProcessEnterExit(data, over);
                data.eligibleForClick = true;
                data.pressPosition = position;
                data.pointerPressRaycast = hit;
                GameObject pressed = Send<IPointerDownHandler>(GetEventHandler<IPointerDownHandler>(over), data, (h, d) => h.OnPointerDown(d));
                data.pointerPress = pressed != null ? pressed : GetEventHandler<IPointerClickHandler>(over);
                data.pointerDrag = GetEventHandler<IDragHandler>(over);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Send<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
                // A click is a release over the object that took the press.
                GameObject clickHandler = GetEventHandler<IPointerClickHandler>(over);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                    Send<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick(d));
                if (data.pointerDrag != null && data.dragging)
                    Send<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag(d));
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.pointerDrag = null;
                data.dragging = false;
                ProcessEnterExit(data, null);
                s_Pointer = null;
            }
            else
            {
                ProcessEnterExit(data, over);
                ProcessDrag(data);
            }
        }

        // A drag begins once the pressed pointer has left its press position, and goes to the
        // object that had the drag handler at the press; then a drag event for each move.
        private static void ProcessDrag(PointerEventData data)
        {
            bool moving = data.delta.x != 0 || data.delta.y != 0;
            if (!moving || data.pointerDrag == null)
                return;
            if (!data.dragging)
            {
                Send<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag(d));
                data.dragging = true;
            }
            // Dragging something other than what took the press cancels that press.
            if (data.pointerPress != data.pointerDrag)
            {
                Send<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            Send<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
        }

        // Exit goes to the old object and its parents, enter to the new one and its parents, up to
        // the parent both share.
        private static void ProcessEnterExit(PointerEventData data, GameObject over)
        {
            GameObject old = data.pointerEnter;
            if (old == over)
                return;
            var overChain = new List<Transform>();
            for (Transform t = over != null ? over.transform : null; t != null; t = t.parent)
                overChain.Add(t);
            Transform common = null;
            if (old != null)
            {
                for (Transform t = old.transform; t != null; t = t.parent)
                {
                    if (overChain.Contains(t))
                    {
                        common = t;
                        break;
                    }
                    Send<IPointerExitHandler>(t.gameObject, data, (h, d) => h.OnPointerExit(d));
                }
            }
            data.pointerEnter = over;
            foreach (Transform t in overChain)
            {
                if (t == common)
                    break;
                Send<IPointerEnterHandler>(t.gameObject, data, (h, d) => h.OnPointerEnter(d));
            }
        }

        // The topmost raycast-target Graphic under the screen point: the last hit, as
        // FindObjectsOfType gives them in hierarchy order.
        private static RaycastResult Raycast(Vector2 screenPos)
        {
            var result = new RaycastResult();
            foreach (Graphic graphic in FindObjectsOfType<Graphic>())
            {
                if (!graphic.enabled || !graphic.raycastTarget || !graphic.gameObject.activeInHierarchy)
                    continue;
                float z;
                if (!Contains(graphic.rectTransform, screenPos, out z))
                    continue;
                result.gameObject = graphic.gameObject;
                result.screenPosition = screenPos;
                result.worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, z));
            }
            return result;
        }

        // The UI rect on screen: centre = position, size = sizeDelta * lossyScale; rotation ignored.
        private static bool Contains(RectTransform rt, Vector2 screenPos, out float z)
        {
            Camera cam = Camera.main;
            Vector3 position = rt.position;
            Vector3 lossyScale = rt.lossyScale;
            float halfX = rt.sizeDelta.x * lossyScale.x / 2;
            float halfY = rt.sizeDelta.y * lossyScale.y / 2;
            Vector3 a = cam.WorldToScreenPoint(new Vector3(position.x - halfX, position.y - halfY, position.z));
            Vector3 b = cam.WorldToScreenPoint(new Vector3(position.x + halfX, position.y + halfY, position.z));
            z = a.z;
            return screenPos.x >= Mathf.Min(a.x, b.x) && screenPos.x <= Mathf.Max(a.x, b.x)
                && screenPos.y >= Mathf.Min(a.y, b.y) && screenPos.y <= Mathf.Max(a.y, b.y);
        }

        // The first object from go up its parents with an active, enabled handler of that kind.
        private static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                foreach (MonoBehaviour behaviour in t.GetComponents<MonoBehaviour>())
                {
                    if (behaviour is T && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
            }
            return null;
        }

        // Calls the handler of every such behaviour on go; an exception is reported and the
        // others still run. Returns go when it had a handler.
        private static GameObject Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            if (go == null)
                return null;
            bool handled = false;
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                T handler = behaviour as T;
                if (handler == null || !behaviour.enabled || !go.activeInHierarchy)
                    continue;
                handled = true;
                try
                {
                    call(handler, data);
                }
                catch (Exception e)
                {
                    Engine.Error(e);
                }
            }
            return handled ? go : null;
        }
    }
}
