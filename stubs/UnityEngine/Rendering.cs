// Stands in for the Unity engine: Camera, Material, MeshRenderer, textures and box colliders. Nothing renders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
    }

    public class Texture
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        // Unity sends the pixels to the graphics card here; this stand-in shows them as they are.
        public void Apply()
        {
        }
    }

    public class Material
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Texture mainTexture;

        /// <summary>
        /// Unity's Material has no parameterless constructor and needs a shader; this stub builds a
        /// white material from nothing.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component Clone()
        {
            MeshRenderer clone = (MeshRenderer)base.Clone();
            clone.material = new Material(material);
            return clone;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return System.Math.Abs(d.x) < (size.x + other.size.x) / 2f
                && System.Math.Abs(d.y) < (size.y + other.size.y) / 2f
                && System.Math.Abs(d.z) < (size.z + other.size.z) / 2f;
        }
    }
}
