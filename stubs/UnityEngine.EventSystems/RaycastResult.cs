// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult: the UI object under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        // The point under the pointer on the hit element's plane.
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }
}
