// Stand-in for the Unity engine (no renderer): Shader, Material and MaterialPropertyBlock (named property stores).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        Shader() { }
        // Without a renderer every shader "exists": one instance per name.
        public static Shader Find(string name)
        {
            lock (found)
            {
                // Unity gives null for a shader name it does not know; here every name, including
                // null, gets a shader, and null shares the entry of the empty name.
                if (!found.TryGetValue(name ?? "", out var s)) found[name ?? ""] = s = new Shader { name = name };
                return s;
            }
        }
    }

    internal sealed class ShaderPropertyStore
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal ShaderPropertyStore Copy() => new ShaderPropertyStore { colors = new Dictionary<string, Color>(colors), floats = new Dictionary<string, float>(floats), vectors = new Dictionary<string, Vector4>(vectors), textures = new Dictionary<string, Texture>(textures) };
        internal bool Has(string n) => colors.ContainsKey(n) || floats.ContainsKey(n) || vectors.ContainsKey(n) || textures.ContainsKey(n);
        internal void Clear() { colors.Clear(); floats.Clear(); vectors.Clear(); textures.Clear(); }
    }

    public class Material : Object
    {
        ShaderPropertyStore props;
        // A copy made field by field (e.g. by Instantiate) gets its own property store on first use.
        object owner;
        ShaderPropertyStore P { get { if (owner != this) { props = props?.Copy() ?? new ShaderPropertyStore(); owner = this; } return props; } }

        public Material(Shader shader) { this.shader = shader; props = new ShaderPropertyStore(); owner = this; name = ""; }
        public Material(Material source)
        {
            shader = source.shader; props = source.P.Copy(); owner = this; name = source.name;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        /// <summary>
        /// Unity asks the shader; here _MainTex and _Color always count, and any other name counts
        /// only once a value of some kind is set for it.
        /// </summary>
        public bool HasProperty(string name) => name == "_MainTex" || name == "_Color" || P.Has(name);
        public void SetTexture(string name, Texture value) => P.textures[name] = value;
        public Texture GetTexture(string name) => P.textures.TryGetValue(name, out var t) ? t : null;
        public void SetColor(string name, Color value) => P.colors[name] = value;
        // An unset _Color reads white (the usual shader default); other unset colours read clear.
        public Color GetColor(string name) => P.colors.TryGetValue(name, out var c) ? c : name == "_Color" ? new Color(1f, 1f, 1f, 1f) : default;
        public void SetFloat(string name, float value) => P.floats[name] = value;
        public float GetFloat(string name) => P.floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetVector(string name, Vector4 value) => P.vectors[name] = value;
    }

    public sealed class MaterialPropertyBlock
    {
        internal ShaderPropertyStore props = new ShaderPropertyStore();
        public void Clear() => props.Clear();
        public void SetTexture(string name, Texture value) => props.textures[name] = value;
    }
}
