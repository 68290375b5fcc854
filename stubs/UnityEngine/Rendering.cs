// A stand-in for the Unity engine: renderers and their materials, lights, sprites and gizmos.
namespace UnityEngine
{
    /// <summary>
    /// A renderer's own material; a copied renderer gets a copy of it.
    /// </summary>
    public class Material : System.ICloneable
    {
        public Color color = Color.white;

        public object Clone() => MemberwiseClone();
    }

    public class Renderer : Component
    {
        private bool _enabled = true;
        private Material _material = new Material();

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public Material material
        {
            get => _material;
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
    }

    /// <summary>
    /// A named blank placeholder for an image.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Draws nothing.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}
