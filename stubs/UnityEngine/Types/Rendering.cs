// Stand-in for the Unity engine (UnityEngine): shaders, materials, meshes and renderers that hold their settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public Shader shader;
        public int renderQueue = -1;
        /// <summary>A blank material (what a placeholder asset is).</summary>
        public Material() { }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        /// <summary>An unset colour reads white, as a fresh material's tint does.</summary>
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : Color.white;
        public void SetColor(string n, Color c) { colors[n] = c; }
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
        public void SetTexture(string n, Texture t) { textures[n] = t; }
        public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string n, Vector2 v) { offsets[n] = v; }
        public Vector2 GetTextureScale(string n) => scales.TryGetValue(n, out var v) ? v : Vector2.one;
        public void SetTextureScale(string n, Vector2 v) { scales[n] = v; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        /// <summary>
        /// Any index array is taken as given, and RecalculateNormals skips out-of-range triangles.
        /// Unity refuses to set triangles whose indices reach past the vertices and logs an error.
        /// </summary>
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        /// <summary>
        /// The getter hands back the stored array itself, so writing into it changes the mesh at
        /// once. Unity returns a copy, and edits take effect only when the array is assigned back.
        /// </summary>
        public Vector3[] vertices { get => verts; set => verts = value ?? new Vector3[0]; }
        public int vertexCount => verts.Length;
        public void Clear() { verts = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; normals = new Vector3[0]; }
        /// <summary>Per-vertex normals: the normalised sum of the normals of the triangles that use the vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                if (a >= verts.Length || b >= verts.Length || c >= verts.Length) continue;
                Vector3 f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Reading mesh always returns this same stored mesh. In Unity, the first read of mesh on a
        /// filter holding a shared mesh hands out a copy, leaving the shared one untouched.
        /// </summary>
        Mesh m;
        /// <summary>A filter without a mesh makes itself an empty one on first read.</summary>
        public Mesh mesh { get => m ?? (m = new Mesh()); set => m = value; }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool ownCopy;
        public bool enabled = true;
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { SetFirst(value); ownCopy = false; } }
        /// <summary>The renderer's own copy of its materials, made on first read as Unity does.</summary>
        public Material material
        {
            get { Own(); return mats.Length > 0 ? mats[0] : null; }
            set { SetFirst(value); ownCopy = true; }
        }
        public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { mats = value ?? new Material[0]; ownCopy = true; } }
        void SetFirst(Material m) { if (mats.Length == 0) mats = new Material[1]; mats[0] = m; }
        void Own()
        {
            if (ownCopy) return;
            // Each copy keeps the source's name. Unity names such a per-renderer instance with "
            // (Instance)" appended.
            for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]);
            ownCopy = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float time = 5f, startWidth = 1f;
        public void Clear() { points.Clear(); }
    }
}
