// Stand-in for the Unity engine: textures with real pixels, sprites, renderers, materials, camera and screen.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    // Pixels are stored row by row from the bottom (y = 0), as Unity addresses them.
    public class Texture2D : Texture
    {
        int _width, _height;
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
        }

        void Resize(int width, int height)
        {
            _width = width;
            _height = height;
            pixels = new Color32[width * height];
        }

        public override int width { get { return _width; } }
        public override int height { get { return _height; } }

        // Coordinates outside the texture are clamped.
        public Color GetPixel(int x, int y)
        {
            return pixels[Mathf.Clamp(y, 0, _height - 1) * _width + Mathf.Clamp(x, 0, _width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height) pixels[y * _width + x] = color;
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels32: array size does not match the texture");
            pixels = (Color32[])colors.Clone();
        }

        public void Apply() { }

        // The PNG's first row is the texture's top row (y = height - 1).
        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(_width, _height, true);
            for (int y = 0; y < _height; y++)
                for (int x = 0; x < _width; x++)
                {
                    Color32 c = pixels[y * _width + x];
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, _height - 1 - y);
                }
            using (MemoryStream stream = new MemoryStream())
            {
                png.Save(stream);
                return stream.ToArray();
            }
        }

        // Replaces size and pixels with the PNG's; false when the data is not a PNG.
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); }
            catch (Exception) { return false; }
            Resize(png.Width, png.Height);
            for (int y = 0; y < _height; y++)
                for (int x = 0; x < _width; x++)
                {
                    Pixel p = png.GetPixel(x, _height - 1 - y);
                    pixels[y * _width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        Vector2 _pivot;

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 textureRectOffset { get { return Vector2.zero; } }
        public float pixelsPerUnit { get; private set; }

        // pivot is normalised (0.5, 0.5 = centre), as Sprite.Create takes it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, _pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }

        // In the sprite's own space: size = rect size / pixels per unit, around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                return new Bounds(new Vector3((0.5f - _pivot.x) * size.x, (0.5f - _pivot.y) * size.y, 0f), size);
            }
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }

        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material _material;

        // One material per renderer, "Sprites-Default" until one is set.
        public Material material
        {
            get { return _material ?? (_material = new Material("Sprites-Default")); }
            set { _material = value; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        // World box: the sprite's bounds scaled by the object's scale, placed at its position.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                Bounds b = sprite.bounds;
                return new Bounds(transform.position + Vector3.Scale(b.center, s),
                    Vector3.Scale(b.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
    }

    public class Camera : Behaviour
    {
        float _aspect;

        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }

        // Width over height; the screen's unless set.
        public float aspect
        {
            get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.live)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
    }

    // Portrait phone screen in pixels; the driver may set another size.
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }
}
