// Stand-in for Unity's drawing types (Renderer, MeshRenderer, LineRenderer, Material, Shader, Texture2D,
// ParticleSystem, Camera, Gizmos): the renderer is not rebuilt, so they hold their settings and draw
// nothing. Written from the game's calls; not Unity's code.
namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity's Shader.Find returns null for a shader it can't
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture2D : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// Ignores the shader, which Unity's constructor uses.
        /// </summary>
        public Material(Shader shader) { }
        public Material() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Length; i++) points[i] = positions[i];
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
