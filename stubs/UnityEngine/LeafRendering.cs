// Stand-in for UnityEngine rendering: Renderer and its kinds, Material, Shader, Texture, Texture2D,
// RenderTexture, LineRenderer, TextMesh, Light, Projector, WindZone, RenderSettings, QualitySettings.
// Nothing is drawn: fields keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Rendering objects only keep the values set on them. Materials store named properties in a
    /// dictionary. The first read of a renderer's material or materials replaces each slot with a
    /// copy marked with that renderer as owner, so later reads return the same copy. LineRenderer
    /// fills its point list with zero vectors up to any index that is set.
    /// </summary>
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

    public class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// Find builds a new Shader for any name, while Unity's Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        internal Renderer owner;   // the renderer this material is an instance of, if any
        public Shader shader;

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string key, Color value) { props[key] = value; }
        public Color GetColor(string key) => props.TryGetValue(key, out object v) && v is Color c ? c : Color.white;
        public void SetFloat(string key, float value) { props[key] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Color32[] pixels = new Color32[0];
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
    }

    // Each renderer holds its material slots; reading .material or .materials gives the renderer its own
    // copies (named "<name> (Instance)"), as the engine does, while assigning puts the given materials in.
    public class Renderer : Component
    {
        Material[] slots;
        public bool enabled = true;

        Material[] Slots => slots ?? (slots = new[] { new Material() });
        Material Own(int i)
        {
            Material m = Slots[i];
            if (m != null && m.owner != this)
            {
                m = new Material(m) { name = m.name + " (Instance)", owner = this };
                slots[i] = m;
            }
            return m;
        }
        public Material material
        {
            get => Slots.Length > 0 ? Own(0) : null;
            set { if (Slots.Length == 0) slots = new Material[1]; slots[0] = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < Slots.Length; i++) Own(i); return (Material[])slots.Clone(); }
            set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public void SetPosition(int index, Vector3 position)
        {
            while (points.Count <= index) points.Add(Vector3.zero);
            points[index] = position;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public FontStyle fontStyle;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public LightShadows shadows;
    }

    public class Projector : Behaviour
    {
        public float orthographicSize = 2f;
        public int ignoreLayers;
    }

    public class WindZone : Component
    {
        public float windMain = 1f;
        public float windTurbulence = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
    }
}
