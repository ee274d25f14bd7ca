// Stand-in for Unity (not Unity): renderers, sprites, materials and the orthographic camera.
// Nothing is drawn: each only holds its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;
        /// <summary>This renderer's own material, as Unity makes one on first use.</summary>
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    /// <summary>Orthographic; screen points convert through position, orthographicSize and a fixed screen size.</summary>
    public class Camera : Behaviour
    {
        public const int ScreenWidth = 1280, ScreenHeight = 720;
        public float orthographicSize = 5f;

        public static Camera main => Engine.tracked.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy);

        float UnitsPerPixel => 2f * orthographicSize / ScreenHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - ScreenWidth / 2f) * UnitsPerPixel, c.y + (p.y - ScreenHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + ScreenWidth / 2f, (p.y - c.y) / UnitsPerPixel + ScreenHeight / 2f, p.z - c.z);
        }
    }
}
