// Stand-in for Unity's engine: physics and cameras. A collider is an axis-aligned box around its
// transform (centre and size). A CharacterController moves, stands on solid boxes below it and
// sends trigger messages when it comes to overlap a trigger box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        /// <summary>
        /// The box keeps the world axes and ignores the transform's rotation and scale, unlike
        /// Unity, where a BoxCollider turns and stretches with its transform.
        /// </summary>
        internal Vector3 Min { get { return transform.position + center - Size / 2; } }
        internal Vector3 Max { get { return transform.position + center + Size / 2; } }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && gameObject.inScene; } }

        internal bool Overlaps(Vector3 min, Vector3 max)
        {
            const float e = 1e-4f;
            Vector3 a = Min, b = Max;
            return min.x < b.x - e && max.x > a.x + e && min.y < b.y - e && max.y > a.y + e && min.z < b.z - e && max.z > a.z + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class ControllerColliderHit
    {
        public Vector3 moveDirection, normal, point;
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f;
        public bool isGrounded { get; private set; }
        /// <summary>The trigger boxes it stands in (for the host's view of the world).</summary>
        public readonly HashSet<Collider> touching = new HashSet<Collider>();
        internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }

        /// <summary>
        /// Returns nothing, unlike Unity's Move, which returns CollisionFlags. There is no step
        /// offset or slope limit, so any solid box in the way on the x or z axis blocks that axis,
        /// however low it is.
        /// </summary>
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            Vector3 direction = Vector3.Normalize(motion);
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            for (int axis = 0; axis < 3; axis++)
            {
                float step = axis == 0 ? motion.y : axis == 1 ? motion.x : motion.z;
                if (step == 0) continue;
                Vector3 delta = axis == 0 ? new Vector3(0, step, 0) : axis == 1 ? new Vector3(step, 0, 0) : new Vector3(0, 0, step);
                Vector3 from = Min, to = Max;
                transform.position += delta;
                Collider blocker = Blocker(from, to);
                if (blocker == null) continue;
                Vector3 normal;
                if (axis == 0 && step < 0)
                {
                    transform.position += new Vector3(0, blocker.Max.y - Min.y, 0);
                    isGrounded = true;
                    normal = Vector3.up;
                }
                else
                {
                    transform.position -= delta;
                    normal = -Vector3.Normalize(delta);
                }
                hits.Add(new ControllerColliderHit { moveDirection = direction, normal = normal, collider = blocker, point = transform.position });
            }
            foreach (ControllerColliderHit hit in hits) gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>A solid box it comes to overlap; one it already overlapped before the step
        /// (another character spawned beside it) lets it walk out.</summary>
        Collider Blocker(Vector3 from, Vector3 to)
        {
            Vector3 min = Min, max = Max;
            foreach (Collider c in Physics.All())
                if (!c.isTrigger && c.transform.root != transform.root && c.Overlaps(min, max) && !c.Overlaps(from, to)) return c;
            return null;
        }
    }

    public static class Physics
    {
        internal static List<Collider> All()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.Live) all.Add(c);
            return all;
        }

        /// <summary>Each frame: OnTriggerEnter, OnTriggerStay and OnTriggerExit between character
        /// controllers and the trigger boxes they overlap, sent to both objects.</summary>
        internal static void CheckTriggers()
        {
            // Only character controllers set off trigger messages here, unlike Unity, where a
            // Rigidbody on either side also does.
            List<Collider> all = All();
            foreach (Collider c in all)
            {
                CharacterController cc = c as CharacterController;
                if (cc == null) continue;
                Vector3 min = cc.Min, max = cc.Max;
                foreach (Collider t in all)
                {
                    if (!t.isTrigger || t == cc || t.transform.root == cc.transform.root) continue;
                    bool inside = t.Overlaps(min, max);
                    if (inside && cc.touching.Add(t)) Notify("OnTriggerEnter", cc, t);
                    else if (inside) Notify("OnTriggerStay", cc, t);
                    else if (cc.touching.Remove(t)) Notify("OnTriggerExit", cc, t);
                }
                cc.touching.RemoveWhere(t => !t.Live);
            }
        }

        static void Notify(string message, Collider mover, Collider trigger)
        {
            trigger.gameObject.SendMessage(message, mover, SendMessageOptions.DontRequireReceiver);
            if (mover.Live) mover.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.MaxValue); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.MaxValue); }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return Raycast(start, end - start, out hit, (end - start).magnitude);
        }

        /// <summary>The nearest box on the ray; a box the ray starts inside is not hit, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            Vector3 d = Vector3.Normalize(direction);
            float best = maxDistance;
            foreach (Collider c in All())
            {
                Vector3 min = c.Min, max = c.Max;
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z) continue;
                float near = 0, far = float.MaxValue;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, dir = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(dir) < 1e-7f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    float enter = Math.Min(t1, t2), exit = Math.Max(t1, t2);
                    if (enter > near)
                    {
                        near = enter;
                        normal = i == 0 ? new Vector3(-Math.Sign(dir), 0, 0) : i == 1 ? new Vector3(0, -Math.Sign(dir), 0) : new Vector3(0, 0, -Math.Sign(dir));
                    }
                    far = Math.Min(far, exit);
                    miss = near > far;
                }
                if (miss || near > best) continue;
                if (normal == Vector3.zero) normal = -d;
                best = near;
                hit = new RaycastHit { collider = c, distance = near, point = origin + d * near, normal = normal };
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The last enabled camera tagged MainCamera in the scene.</summary>
        public static Camera main
        {
            get
            {
                // Each match overwrites the last, so the last one found is returned, unlike Unity,
                // which returns the first enabled camera tagged MainCamera.
                Camera found = null;
                foreach (GameObject go in Engine.SceneObjects())
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled && go.activeInHierarchy && go.tag == "MainCamera") found = c;
                return found;
            }
        }

        /// <summary>A ray from the camera through a screen point (origin bottom left, as Unity's).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = (position.x / Screen.width - 0.5f) * 2, ny = (position.y / Screen.height - 0.5f) * 2;
            Vector3 local = new Vector3(nx * tan * Screen.width / Screen.height, ny * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
