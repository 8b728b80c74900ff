// Stand-in for Unity's UnityEngine.Camera: an orthographic camera mapping screen pixels to world units
// from its own position and orthographicSize (on the 1024 x 768 screen, size 3.84 is 100 pixels a unit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 3.84f;

        internal override void OnAdded()
        {
            s_All.RemoveAll(c => c == null);
            s_All.Add(this);
        }

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                return s_All.Find(c => c.m_Enabled && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy);
            }
        }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        float UnitsPerPixel
        {
            get { return 2f * m_OrthographicSize / Screen.height; }
        }

        // Screen z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * k, cam.y + (position.y - Screen.height / 2f) * k, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - cam.x) / k + Screen.width / 2f, (position.y - cam.y) / k + Screen.height / 2f, position.z - cam.z);
        }
    }
}
