// Stands in for Unity's UnityEngine.Physics: rays cast against the enabled SphereColliders of GameObjects active in the hierarchy.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            direction.Normalize();
            bool hit = false;
            GameObject[] objects;
            lock (GameObject.scene)
            {
                objects = GameObject.scene.ToArray();
            }
            foreach (var gameObject in objects)
            {
                var sphere = gameObject.GetComponent<SphereCollider>();
                if (!gameObject.activeInHierarchy || sphere == null || !sphere.enabled)
                {
                    continue;
                }
                // Unity scales the radius by the world (lossy) scale and places the center through
                // the full transform; here the local scale is used, and the center is added
                // unscaled and unrotated.
                var scale = gameObject.transform.localScale;
                float radius = sphere.radius * Mathf.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z));
                Vector3 center = gameObject.transform.position + sphere.center;
                Vector3 toOrigin = origin - center;
                float b = Vector3.Dot(toOrigin, direction);
                float c = Vector3.Dot(toOrigin, toOrigin) - radius * radius;
                float discriminant = b * b - c;
                if (discriminant < 0f)
                {
                    continue;
                }
                float distance = -b - Mathf.Sqrt(discriminant);
                if (distance < 0f || distance > maxDistance || (hit && distance >= hitInfo.distance))
                {
                    continue;
                }
                Vector3 point = origin + direction * distance;
                Vector3 normal = point - center;
                normal.Normalize();
                hitInfo = new RaycastHit { point = point, normal = normal, distance = distance, collider = sphere };
                hit = true;
            }
            return hit;
        }
    }
}
