// Stand-in for Unity's API, written for this project: cameras and rendering data, kept but not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear
    }

    /// <summary>An orthographic camera; the host sets the screen's size in pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 640, pixelHeight = 360;

        public static Camera main => Engine.Live<Camera>().Find(camera => camera.gameObject.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - pixelWidth / 2f) * unitsPerPixel,
                center.y + (position.y - pixelHeight / 2f) * unitsPerPixel, center.z + position.z);
        }
    }

    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public FilterMode filterMode;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        public Color GetPixel(int x, int y) => pixels[y * width + x];

        /// <summary>Unity uploads the pixels to the graphics card here; nothing is drawn in this stand-in.</summary>
        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetTexture(string name, Texture2D value) => textures[name] = value;

        public Texture2D GetTexture(string name) => textures.TryGetValue(name, out Texture2D texture) ? texture : null;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> stateNames = new Dictionary<int, string>();
        private int state;

        public float speed = 1f;

        /// <summary>The name of the state that the last CrossFade went to.</summary>
        public string currentStateName => stateNames.TryGetValue(state, out string name) ? name : "";

        /// <summary>A stable hash (FNV-1a) of the state's name.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
                hash = (hash ^ c) * 16777619;
            stateNames[(int)hash] = name;
            return (int)hash;
        }

        /// <summary>Seconds that the current state has played since CrossFade last started it.</summary>
        public float stateTime;

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer)
        {
            state = stateHashName;
            stateTime = 0f;
        }
    }
}
