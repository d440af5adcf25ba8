// Stand-in for the Unity engine (UnityEngine), which cannot run here: rigidbodies, colliders, joints and a plain physics step.
// AddForce only changes velocity; a joint's body hangs its linear limit straight below its parent (a taut cable).
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 worldCenterOfMass => transform.position;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Vector3 change = mode == ForceMode.Force || mode == ForceMode.Impulse ? force / mass : force;
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? change * Time.fixedDeltaTime : change;
        }

        /// <summary>
        /// position is ignored, so no torque arises, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    public class ConfigurableJoint : Component
    {
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public Vector3 targetPosition { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; }
        public SoftJointLimit linearLimit { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            // Only BoxColliders are tested here, while Unity tests every collider type.
            foreach (BoxCollider collider in SceneManager.GetActiveScene().Components<BoxCollider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && Enters(ray, collider.bounds, out float distance)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = collider };
                    found = true;
                }
            }
            return found;
        }

        public static void SyncTransforms()
        {
        }

        /// <summary>
        /// Bodies are never moved by their velocity or by gravity here, while Unity's Simulate
        /// integrates both.
        /// </summary>
        public static void Simulate(float step)
        {
            Scene scene = SceneManager.GetActiveScene();
            foreach (ConfigurableJoint joint in scene.Components<ConfigurableJoint>())
            {
                joint.transform.localPosition = Vector3.down * joint.linearLimit.limit;
            }

            Collider[] colliders = scene.Components<Collider>().ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // Any pair with a trigger fires here, even when neither has a Rigidbody, which
                    // Unity requires. OnTriggerStay is never sent.
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    bool touching = a.bounds.Intersects(b.bounds);
                    if (touching ? scene.contacts.Add((a, b)) : scene.contacts.Remove((a, b)))
                    {
                        string message = touching ? "OnTriggerEnter" : "OnTriggerExit";
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                    }
                }
            }
        }

        // Where the ray enters the box; a box that holds the ray's origin is not entered.
        private static bool Enters(Ray ray, Bounds bounds, out float distance)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis];
                float direction = ray.direction[axis];
                if (direction == 0)
                {
                    if (origin < bounds.min[axis] || origin > bounds.max[axis])
                    {
                        far = float.NegativeInfinity;
                    }
                    continue;
                }
                float toMin = (bounds.min[axis] - origin) / direction;
                float toMax = (bounds.max[axis] - origin) / direction;
                near = Math.Max(near, Math.Min(toMin, toMax));
                far = Math.Min(far, Math.Max(toMin, toMax));
            }
            distance = near;
            return near >= 0 && near <= far;
        }
    }
}
