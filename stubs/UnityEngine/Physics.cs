// Stand-in for Unity (UnityEngine): rigidbodies, colliders, raycasts, cameras and materials.
// Bodies fall and move by their velocity; a collider is a sphere around its object, a terrain the
// level plane at its object's height. Nothing collides and nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(transform.rotation * force, mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(transform.rotation * torque, mode);

        // The push falls off linearly from the centre to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius)
                velocity += Change(away.normalized * explosionForce * (1f - away.magnitude / explosionRadius), mode);
        }

        Vector3 Change(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
                force /= mass;
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }

        internal void Move(float deltaTime)
        {
            if (isKinematic)
                return;
            velocity += new Vector3(0f, -9.81f * deltaTime, 0f);
            transform.position += velocity * deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;

        // How far along the ray the collider is met, or -1 for a miss.
        internal virtual float Distance(Vector3 origin, Vector3 direction)
        {
            Vector3 toCentre = transform.position - origin;
            float along = Vector3.Dot(toCentre, direction);
            float inside = radius * radius - (Vector3.Dot(toCentre, toCentre) - along * along);
            return inside < 0f ? -1f : along - (float)System.Math.Sqrt(inside);
        }
    }

    public class MeshCollider : Collider { }

    public class SphereCollider : Collider { }

    public class TerrainCollider : Collider
    {
        // Solid below its surface: only a ray coming down from above meets it.
        internal override float Distance(Vector3 origin, Vector3 direction) => origin.y > transform.position.y && direction.y < 0f ? (transform.position.y - origin.y) / direction.y : -1f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // The nearest enabled collider on a layer in the mask within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float nearest = maxDistance;
            bool hit = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float distance = collider.Distance(origin, direction);
                if (distance >= 0f && distance <= nearest)
                {
                    nearest = distance;
                    hit = true;
                }
            }
            hitInfo.point = origin + direction * nearest;
            return hit;
        }
    }

    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Projectile" };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object { }
}
