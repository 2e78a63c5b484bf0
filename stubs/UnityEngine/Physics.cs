// Stand-in for the Unity engine: axis-aligned box colliders on their GameObject's layer, ray and
// sphere casts, overlap tests, and a Rigidbody whose velocity is a plain value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box ignores the transform's rotation and scale, while Unity's BoxCollider turns and
        /// scales with its transform.
        /// </summary>
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider other)
        {
            for (int i = 0; i < 3; i++)
            {
                if (min[i] >= other.max[i] || other.min[i] >= max[i]) return false;
            }
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask);

        /// <summary>
        /// With no mask given, every layer is tested here, as in SphereCast; Unity's default mask
        /// leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, -1);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast(origin, direction, radius, out hitInfo, maxDistance, -1);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (BoxCollider c in EngineLoop.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float squared = 0;
                for (int i = 0; i < 3; i++)
                {
                    float gap = Math.Clamp(position[i], c.min[i], c.max[i]) - position[i];
                    squared += gap * gap;
                }
                if (squared <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        // The nearest box along the ray, each box grown by the radius; boxes that hold the origin
        // are not hit, as in Unity.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            foreach (BoxCollider c in EngineLoop.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 grow = new Vector3(radius, radius, radius);
                Vector3 min = c.min - grow, max = c.max + grow;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    inside &= origin[i] > min[i] && origin[i] < max[i];
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) near = far + 1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || (hitInfo.collider && near >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider;
        }
    }
}
