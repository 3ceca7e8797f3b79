// Stand-in for the Unity engine (no renderer): Renderer and SpriteRenderer (state only, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        // The renderer whose copies mats holds; a field-by-field clone (Instantiate) makes its own.
        object instancedBy;
        bool instanced { get => instancedBy == this; set => instancedBy = value ? this : null; }
        ShaderPropertyStore block;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { var m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; instanced = false; }
        }

        // As in Unity, reading material/materials first replaces the shared materials with copies
        // owned by this renderer ("<name> (Instance)"); a material assigned here is used as is.
        public Material material
        {
            get { OwnMaterials(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }
        void OwnMaterials()
        {
            if (instanced) return;
            var m = new Material[mats.Length];
            for (int i = 0; i < m.Length; i++) m[i] = mats[i] == null ? null : new Material(mats[i]) { name = mats[i].name + " (Instance)" };
            mats = m; instanced = true;
        }

        // Without a sprite or mesh the bounds are an empty box at the transform's position.
        public virtual Bounds bounds => new Bounds(transform != null ? transform.position : default, default);

        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties?.props.Copy();
    }

    public class SpriteRenderer : Renderer
    {
        static Material spritesDefault;

        public SpriteRenderer() { sharedMaterial = spritesDefault ??= new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" }; }

        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        // The sprite's bounds scaled by transform.lossyScale around the transform's
        // position; rotation is ignored.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null || transform == null) return base.bounds;
                Bounds b = sprite.bounds; Vector3 s = transform.lossyScale, p = transform.position;
                return new Bounds(new Vector3(p.x + b.center.x * s.x, p.y + b.center.y * s.y, p.z),
                    new Vector3(System.Math.Abs(b.size.x * s.x), System.Math.Abs(b.size.y * s.y), 0f));
            }
        }
    }
}
