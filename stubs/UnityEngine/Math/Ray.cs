// Stand-in for Unity's engine types UnityEngine.Ray, RaycastHit and RaycastHit2D (plain results; the casts are elsewhere).
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
    }

    public struct RaycastHit2D
    {
        // Null when nothing was hit.
        public Transform transform { get; set; }
    }
}
