// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider, PhysicMaterial and Collision (the
// engine is not available here): there is no physics engine. A collider is a shape placed by its transform; Physics
// answers queries against the colliders' world bounds (the axis-aligned box around the shape), and its step finds the
// contacts between them (PhysicsContacts.cs).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        PhysicMaterial m_Material;

        /// <summary>A disabled collider is left out of every query.</summary>
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody => m_gameObject != null ? GetComponentInParent<Rigidbody>() : null;

        /// <summary>The surface's material (the default material until one is set).</summary>
        public PhysicMaterial material
        {
            get { return m_Material ??= new PhysicMaterial(); }
            set { m_Material = value; }
        }

        /// <summary>The world-space box around the shape.</summary>
        public Bounds bounds => BoundsAt(transform.position, transform.rotation);

        /// <summary>The point of the shape nearest to position (position itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        /// <summary>The world-space box around the shape if its transform stood at position and rotation.</summary>
        internal virtual Bounds BoundsAt(Vector3 position, Quaternion rotation) => new Bounds(position, Vector3.zero);

        internal Matrix4x4 MatrixAt(Vector3 position, Quaternion rotation) => Matrix4x4.TRS(position, rotation, transform.lossyScale);

        /// <summary>Whether queries see this collider: enabled, on an active object, in the mask, and a trigger only when asked.</summary>
        internal bool IsQueryable(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            if (!enabled || !IsAlive || !m_gameObject.activeInHierarchy) return false;
            if ((layerMask & (1 << m_gameObject.layer)) == 0) return false;
            return !isTrigger || queryTriggerInteraction != QueryTriggerInteraction.Ignore;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds BoundsAt(Vector3 position, Quaternion rotation)
        {
            var m = MatrixAt(position, rotation);
            Vector3 half = size * 0.5f;
            var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                b.Encapsulate(m.MultiplyPoint3x4(center + corner));
            }
            return b;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var m = transform.localToWorldMatrix;
            Vector3 local = m.inverse.MultiplyPoint3x4(position) - center;
            Vector3 half = size * 0.5f;
            local = Vector3.Min(Vector3.Max(local, -half), half);
            return m.MultiplyPoint3x4(center + local);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        /// <summary>The world center and radius (scaled by the largest axis of the object's scale).</summary>
        internal void WorldSphere(Vector3 position, Quaternion rotation, out Vector3 worldCenter, out float worldRadius)
        {
            Vector3 s = transform.lossyScale;
            worldCenter = MatrixAt(position, rotation).MultiplyPoint3x4(center);
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Bounds BoundsAt(Vector3 position, Quaternion rotation)
        {
            WorldSphere(position, rotation, out var c, out var r);
            return new Bounds(c, Vector3.one * (2f * r));
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            WorldSphere(transform.position, transform.rotation, out var c, out var r);
            Vector3 offset = position - c;
            return offset.sqrMagnitude <= r * r ? position : c + offset.normalized * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>The axis the capsule runs along: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        /// <summary>The world end points of the capsule's inner segment and its world radius.</summary>
        internal void WorldSegment(Vector3 position, Quaternion rotation, out Vector3 point0, out Vector3 point1, out float worldRadius)
        {
            Vector3 s = transform.lossyScale;
            int axis = Mathf.Clamp(direction, 0, 2);
            float axisScale = Math.Abs(s[axis]);
            float sideScale = 0f;
            for (int i = 0; i < 3; i++)
                if (i != axis) sideScale = Math.Max(sideScale, Math.Abs(s[i]));
            worldRadius = radius * sideScale;
            float halfLine = Math.Max(height * axisScale * 0.5f - worldRadius, 0f);
            var m = MatrixAt(position, rotation);
            Vector3 worldCenter = m.MultiplyPoint3x4(center);
            Vector3 localAxis = Vector3.zero;
            localAxis[axis] = 1f;
            Vector3 worldAxis = (rotation * localAxis).normalized;
            point0 = worldCenter - worldAxis * halfLine;
            point1 = worldCenter + worldAxis * halfLine;
        }

        internal override Bounds BoundsAt(Vector3 position, Quaternion rotation)
        {
            WorldSegment(position, rotation, out var p0, out var p1, out var r);
            var b = new Bounds(p0, Vector3.zero);
            b.Encapsulate(p1);
            b.Expand(Vector3.one * (2f * r));
            return b;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            WorldSegment(transform.position, transform.rotation, out var p0, out var p1, out var r);
            Vector3 q = Physics.ClosestPointOnSegment(p0, p1, position);
            Vector3 offset = position - q;
            return offset.sqrMagnitude <= r * r ? position : q + offset.normalized * r;
        }
    }

    /// <summary>Friction and bounciness of a surface; the default material has friction 0.6 and no bounce.</summary>
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() : this("Default") { }

        public PhysicMaterial(string name) { this.name = name; }

        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
    }

    /// <summary>A contact between two colliders, as the OnCollision messages get it.</summary>
    public class Collision
    {
        /// <summary>The object hit.</summary>
        public GameObject gameObject { get; internal set; }
    }
}
