// Stand-in for the Unity engine (UnityEngine): cameras, renderers, sprites, materials, textures, meshes, lights, particles, animators (state only, nothing is drawn).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public int cullingMask = -1;
        public float depth;
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The camera set here, else the first live camera on an object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                if (mainCamera != null) return mainCamera;
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
            set { mainCamera = value; }
        }

        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

        // Plain linear mapping: the screen centre is the camera's x/y, the screen height spans 2 * orthographicSize units.
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            // Always uses orthographic math and ignores the camera's rotation, unlike Unity, which
            // projects through the frustum when orthographic is false.
            return new Vector3(c.x + (p.x - Screen.width * 0.5f) * u, c.y + (p.y - Screen.height * 0.5f) * u, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((p.x - c.x) / u + Screen.width * 0.5f, (p.y - c.y) / u + Screen.height * 0.5f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }
    }

    public class Renderer : Component
    {
        Material shared;
        [System.NonSerialized] Material own;
        public bool enabled = true;
        public int sortingOrder;

        // Each renderer has its own material instance, made when first asked for (a copy of the one it was cloned with).
        public Material material
        {
            get
            {
                if (own == null) { own = shared != null ? new Material(shared) : new Material((Shader)null); shared = own; }
                return own;
            }
            set { own = shared = value; }
        }

        /// <summary>
        /// Gives a zero-size box at the object's position, unlike Unity, where a renderer's bounds
        /// enclose what it draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's rect at 100 pixels per unit, scaled by the object's world scale.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                // Centred on the position whatever the pivot, unlike Unity, where the sprite's
                // pivot shifts the bounds.
                return new Bounds(transform.position, new Vector3(sprite.rect.width / 100f * s.x, sprite.rect.height / 100f * s.y, 0));
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture; s.rect = rect; s.pivot = pivot;
            if (texture != null) s.name = texture.name;
            return s;
        }
    }

    public class Shader : Object
    {
        public bool isSupported = true;

        // There are no shader files: any name gives a shader object with that name.
        public static Shader Find(string name)
        {
            // Unlike Unity, whose Find gives null for a shader it cannot find.
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; floats.TryGetValue(property, out v); return v; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture { }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // Nothing is drawn: Blit does nothing.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    // Records the state it was told to play.
    public class Animator : Behaviour
    {
        public string currentState;
        public void Play(string stateName) { currentState = stateName; }
        /// <summary>
        /// Does nothing, unlike Unity's Update, which evaluates the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
    }
}
