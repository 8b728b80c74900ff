using UnityEngine;

namespace DG.CustomAnimation
{
    /// <summary>
    /// The points a tool must cover, in this object's local space, and which of them are covered.
    /// Tools sharing one check data add to the same cover.
    /// </summary>
    public class ScribbleCheckData : MonoBehaviour
    {
        [Tooltip("Points to cover, in local space.")]
        public Vector2[] points = new Vector2[0];

        private bool[] m_covered;

        public void ResetCheck()
        {
            m_covered = new bool[points.Length];
        }

        /// <summary>
        /// Covers the points within radius of worldPos; true when worldPos is near any point.
        /// </summary>
        public bool Cover(Vector3 worldPos, float radius)
        {
            if (m_covered == null)
            {
                ResetCheck();
            }
            bool isNear = false;
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 p = transform.TransformPoint(points[i]);
                if (Vector2.Distance(p, worldPos) <= radius)
                {
                    m_covered[i] = true;
                    isNear = true;
                }
            }
            return isNear;
        }

        public bool IsAllCovered()
        {
            if (m_covered == null)
            {
                return false;
            }
            for (int i = 0; i < m_covered.Length; i++)
            {
                if (!m_covered[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
