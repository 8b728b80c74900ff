// Stand-in for Unity's 2D physics queries: Physics2D point tests (RaycastAll / OverlapPointAll) over
// the enabled colliders of active objects, nearest the camera first; Collider2D, BoxCollider2D
// (rotation ignored), RaycastHit2D and LayerMask with the project's layer table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        // Every enabled collider of an active object in the mask holding the point: smaller world z
        // first; on a tie the one later in hierarchy order (drawn on top) first.
        static Collider2D[] Hits(Vector2 point, int layerMask)
        {
            var hits = new List<Collider2D>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider2D col && col.m_Enabled && col.ContainsPoint(point))
                        hits.Add(col);
            }
            hits.Reverse();
            return hits.OrderBy(c => c.transform.position.z).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return Hits(point, layerMask);
        }

        // The game casts with a zero direction: a hit is a collider holding the origin.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Hits(origin, layerMask).Select(c => new RaycastHit2D(c, origin)).ToArray();
        }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            this.point = point;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] internal Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        internal virtual bool ContainsPoint(Vector2 point)
        {
            return false;
        }

        public bool OverlapPoint(Vector2 point)
        {
            return m_Enabled && gameObject.activeInHierarchy && ContainsPoint(point);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        // Added beside a sprite, the box takes the sprite's size, as in Unity.
        internal override void OnAdded()
        {
            SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null)
            {
                Bounds b = sr.sprite.bounds;
                m_Size = b.size;
                m_Offset = b.center;
            }
        }

        // The box size*lossyScale around position + offset*lossyScale.
        internal override bool ContainsPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            return Math.Abs(point.x - p.x - m_Offset.x * s.x) <= Math.Abs(m_Size.x * s.x) / 2f
                && Math.Abs(point.y - p.y - m_Offset.y * s.y) <= Math.Abs(m_Size.y * s.y) / 2f;
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        int m_Mask;

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[8] = "DecorateRangeLayer";
            s_Names[9] = "SaveImageLayer";
        }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { m_Mask = intVal };
        }

        // -1 for an unknown name.
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
        }
    }
}
