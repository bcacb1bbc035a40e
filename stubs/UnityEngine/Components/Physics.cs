// Stand-in for UnityEngine's physics (outside code, not rebuilt): bodies and colliders keep their
// settings; nothing simulates, so raycasts hit nothing.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class Rigidbody2D : Component
    {
        internal Vector2 velocity;
        public RigidbodyType2D bodyType { get; set; }

        // Forces are summed into the velocity (unit mass); nothing moves the body.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = velocity + force;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
    }
}
