// Stand-in for UnityEngine's asset types (outside code, not rebuilt): Sprite, Texture, Texture2D,
// Material, Shader, AudioClip, TextAsset, ScriptableObject. Art is blank; state set is kept.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int widthValue = 100, heightValue = 100;
        public virtual int width => widthValue;
        public virtual int height => heightValue;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
        }

        /// <summary>
        /// The texture format and mip chain are ignored; only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        internal Texture2D() { }

        Color[] Pixels => pixels ??= new Color[Math.Max(0, widthValue * heightValue)];

        Color GetPixel(int x, int y) => Pixels[Math.Clamp(y, 0, heightValue - 1) * widthValue + Math.Clamp(x, 0, widthValue - 1)];

        void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < widthValue && y < heightValue) Pixels[y * widthValue + x] = color;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < colors.Length && i < Pixels.Length; i++)
                Pixels[i] = new Color(colors[i].r / 255f, colors[i].g / 255f, colors[i].b / 255f, colors[i].a / 255f);
        }

        // The screen has no pixels here: the block read is blank.
        public void ReadPixels(Rect source, int destX, int destY)
            => SetPixels(destX, destY, (int)source.width, (int)source.height, new Color[(int)source.width * (int)source.height]);

        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        Texture2D textureValue;

        internal Sprite() { }

        public Texture2D texture => textureValue ??= new Texture2D();
        // A blank sprite is 100 by 100 pixels.
        public Rect textureRect { get; private set; } = new Rect(0, 0, 100, 100);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        /// <summary>
        /// The pivot and pixels per unit are ignored, unlike in Unity; only the texture, rect and
        /// the texture's name are kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { textureValue = texture, textureRect = rect, name = texture?.name };
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// Any name gives a new shader here, including unknown names, for which Unity's Shader.Find
        /// returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            foreach (var kv in source.values) values[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) ? (Color)v : new Color(1f, 1f, 1f, 1f);
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0f;
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset() : this(new byte[0], "") { }

        internal TextAsset(byte[] bytes, string name)
        {
            data = bytes;
            this.name = name;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes => data;

        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        internal static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            foreach (var message in new[] { "Awake", "OnEnable" })
            {
                var m = Messages.Find(type, message, 0);
                if (m != null) Messages.Call(o, m, null);
            }
            return o;
        }
    }
}
