// Stand-in for UnityEngine's rendering components (outside code, not rebuilt): Camera, Canvas,
// Renderer, SpriteRenderer, LineRenderer, ParticleSystem. Nothing is drawn; state is kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static Camera made;

        // An orthographic 2D camera: half the view's height in world units.
        const float orthographicSize = 5f, nearClipPlane = 0.3f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera; a scene without one gets a blank "Main Camera".
        public static Camera main
        {
            get
            {
                var cam = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
                // Unity returns null here and also requires the MainCamera tag; this stub ignores
                // tags, makes its blank camera once and reuses it until ResetState.
                if (cam == null)
                {
                    if (made == null)
                    {
                        var go = Blank.Object("Main Camera", false);
                        made = go.AddComponent<Camera>();
                        go.transform.position = new Vector3(0, 0, -10);
                    }
                    cam = made;
                }
                return cam;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The view is treated as orthographic with a fixed half-height of 5 units, whatever
            // the camera's settings; on a 1920 by 1080 screen, w is 5 × 1.778 = 8.89, so pixel
            // (1920, 1080) maps to local (8.89, 5) and the centre maps to (0, 0).
            float h = orthographicSize, w = h * aspect;
            var local = new Vector3((position.x / pixelWidth * 2f - 1f) * w, (position.y / pixelHeight * 2f - 1f) * h, position.z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((local.x / w + 1f) / 2f * pixelWidth, (local.y / h + 1f) / 2f * pixelHeight, local.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            return new Ray(origin, transform.forward);
        }

        internal static void ResetState() => made = null;
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class Renderer : Component
    {
        Material materialValue;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // A renderer with no material set gets a blank one of its own.
        public Material material
        {
            get => materialValue ??= new Material { name = "Default-Material" };
            set => materialValue = value;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public SpriteTileMode tileMode { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public bool flipY { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        // A new line has two points, as a rope drawn between two anchors needs.
        readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get => positions.Count;
            set
            {
                while (positions.Count < value) positions.Add(Vector3.zero);
                if (positions.Count > value) positions.RemoveRange(value, positions.Count - value);
            }
        }

        public Vector3 GetPosition(int index) => positions[index];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetPositions(Vector3[] p)
        {
            for (int i = 0; i < p.Length && i < positions.Count; i++) positions[i] = p[i];
        }
    }

    public sealed class ParticleSystem : Component
    {
        internal bool isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
