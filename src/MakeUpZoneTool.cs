/*
 * Editor helper for one make-up zone. It works upward through the MakeUpManagerTool on a parent,
 * which sets up the structure and adds, updates, removes or looks up this zone's configuration
 * under componentsConfigurationId. It also works downward on the zone's painters and setters: it
 * checks them, gives them trigger colliders and brushes, creates new ones, and collects the
 * content used to build assets. PrepareMakeUpManager should run before content is collected,
 * because collection fails on any painter or setter that lacks an id.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MakeUpZone))]
public class MakeUpZoneTool : MonoBehaviour 
{
	/// <summary>
	/// Id of this zone's configuration in the database, and the prefix of every generated asset
	/// name.
	/// </summary>
	public string componentsConfigurationId;
	public string texturePainterName;
	public string textureSetterName;

	public Texture2D paintingBrushTexture;
	public Texture2D erasingBrushTexture;
	public bool paintWhenApply;

	public TextureSettersDropMode settersDropMode;

	/// <summary>
	/// When true, an existing BoxCollider2D is removed and added again, so Unity sizes it anew to
	/// the current sprite.
	/// </summary>
	public bool resizeCollidersForTexturePainters = true;
	public bool resizeCollidersForTextureSetters = true;

	public void PrepareMakeUpManager()
	{
		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null)
			return;

		// Ids and names are made unique first, because CreateZonesConfiguration then uses the zone
		// names as zoneIds.
		makeUpManagerTool.CreateStructure();
		makeUpManagerTool.CreateZonesConfiguration();
	}

	/// <summary>
	/// All or nothing: one invalid painter or setter logs an error and returns null, dropping
	/// entries already collected. Painters fill sourceTexture, and setters fill sprite.
	/// </summary>
	public List<MakeUpComponentContent> GenerateScriptablesContentFromSpriteRenderer()
	{
		List<MakeUpComponentContent> scriptablesToGenerate = new List<MakeUpComponentContent>();
		
		MakeUpZone makeUpZone = GetComponent<MakeUpZone>();
		TexturePainter[] painters = makeUpZone.GetPainterComponets();
		if (painters != null)
		{
			for(int i = 0; i < painters.Length; i++)
			{
				TexturePainter painter = painters[i];
				SpriteRenderer spriteRenderer = painter.GetComponent<SpriteRenderer>();
				if (spriteRenderer != null && spriteRenderer.sprite != null && spriteRenderer.sprite.texture != null && spriteRenderer.sharedMaterial != null &&
					!string.IsNullOrEmpty(painter.id))
				{
					Texture2D sourceTexture = spriteRenderer.sprite.texture;
					Material material = spriteRenderer.sharedMaterial;

					MakeUpComponentContent content = new MakeUpComponentContent();
					content.makeUpComponentId = painter.id;
					content.sourceTexture = sourceTexture;
					content.material = material;
					// Example: configuration "Red" and painter id "Lips_Brush" give
					// "Red_Lips_Brush.asset".
					content.assetName = componentsConfigurationId + "_" + painter.id + ".asset";
						
					scriptablesToGenerate.Add(content);
				}
				else
				{
					Debug.LogError("Invalid configuration in TexturePainter. Check texture, material in SpriteRenderer and id in TexturePainter component");
					return null;
				}
			}
		}

		TextureSetter[] setters = makeUpZone.GetSetterComponets();
		if (setters != null)
		{
			for(int i = 0; i < setters.Length; i++)
			{
				TextureSetter setter = setters[i];
				SpriteRenderer spriteRenderer = setter.GetComponent<SpriteRenderer>();
				if (spriteRenderer != null && spriteRenderer.sprite != null && spriteRenderer.sprite.texture != null && spriteRenderer.sharedMaterial != null &&
					!string.IsNullOrEmpty(setter.id))
				{
					// A setter keeps the whole sprite and leaves sourceTexture null, the reverse
					// of a painter.
					Sprite spriteTexture = spriteRenderer.sprite;
					Material material = spriteRenderer.sharedMaterial;

					MakeUpComponentContent content = new MakeUpComponentContent();
					content.makeUpComponentId = setter.id;
					content.sprite = spriteTexture;
					content.material = material;
					content.assetName = componentsConfigurationId + "_" + setter.id + ".asset";

					scriptablesToGenerate.Add(content);
				}
				else
				{
					Debug.LogError("Invalid configuration in TextureSetter. Check texture, material in SpriteRenderer and id in TextureSetter component");
					return null;
				}
			}
		}

		return scriptablesToGenerate;
	}

	/// <summary>
	/// Null when no MakeUpManagerTool is found on this object or a parent.
	/// </summary>
	public string GetScriptablePath()
	{
		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null)
			return null;

		return makeUpManagerTool.scriptableObjectsPath;
	}

	/// <summary>
	/// Wraps the asset list, by reference, under componentsConfigurationId for this zone. Returns
	/// false for null assets, an empty id, no parent tool, or an id already used in any zone.
	/// </summary>
	public bool AddComponentsConfigurationToManagerZonesConfiguration(List<MakeUpComponentToolConfig> assets) {
		if (assets == null || string.IsNullOrEmpty(componentsConfigurationId)) {
			return false;
		}

		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null) {
			return false;
		}

		MakeUpComponentsConfiguration componentsConfiguration = new MakeUpComponentsConfiguration ();
		componentsConfiguration.componetConfigId = componentsConfigurationId;
		componentsConfiguration.componentsConfig = assets;

		MakeUpZone makeUpZone = GetComponent<MakeUpZone> ();

		return makeUpManagerTool.AddConfigurationComponent (makeUpZone, componentsConfiguration);
	}

	/// <summary>
	/// Replaces the asset list of the entry with this id in this zone. Returns false when that
	/// entry does not exist.
	/// </summary>
	public bool UpdateComponentsConfigurationInManagerZonesConfiguration(List<MakeUpComponentToolConfig> assets) {
		if (assets == null || string.IsNullOrEmpty(componentsConfigurationId)) {
			return false;
		}

		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null) {
			return false;
		}

		MakeUpComponentsConfiguration componentsConfiguration = new MakeUpComponentsConfiguration ();
		componentsConfiguration.componetConfigId = componentsConfigurationId;
		componentsConfiguration.componentsConfig = assets;

		MakeUpZone makeUpZone = GetComponent<MakeUpZone> ();

		return makeUpManagerTool.UpdateConfigurationComponent (makeUpZone, componentsConfiguration);
	}

	/// <summary>
	/// Returns false for an empty id, no parent tool, or an entry that is not found in this zone.
	/// </summary>
	public bool RemoveComponentsConfigurationInManagerZonesConfiguration() {
		if (string.IsNullOrEmpty(componentsConfigurationId)) {
			return false;
		}

		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null) {
			return false;
		}

		MakeUpZone makeUpZone = GetComponent<MakeUpZone> ();

		return makeUpManagerTool.RemoveConfigurationComponent (makeUpZone, componentsConfigurationId);
	}

	/// <summary>
	/// An empty id always gives false.
	/// </summary>
	public bool ExistCurrentComponentsConfigurationId() {
		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null) {
			return false;
		}

		return makeUpManagerTool.ExistComponentsConfigurationId(componentsConfigurationId);
	}

	/// <summary>
	/// Every painter ends up with a trigger BoxCollider2D. The brush textures are overwritten only
	/// when set here. With paintWhenApply off, the painter flags are left as they are and not
	/// restored.
	/// </summary>
	public void ConfigureTexturePainters() {
		MakeUpZone makeUpZone = GetComponent<MakeUpZone>();
		TexturePainter[] painters = makeUpZone.GetPainterComponets();
		if (painters != null)
		{
			for(int i = 0; i < painters.Length; i++)
			{
				TexturePainter painter = painters[i];
				// Colliders non exist, create BoxTrigger
				BoxCollider2D boxTrigger = painter.GetComponent<BoxCollider2D>();
				if (boxTrigger == null) {
					boxTrigger = painter.gameObject.AddComponent<BoxCollider2D>();
				} else if (resizeCollidersForTexturePainters) {
					// Removed at once, so the collider added next is the only one and is sized
					// fresh.
					DestroyImmediate(boxTrigger);
					boxTrigger = painter.gameObject.AddComponent<BoxCollider2D>();
				}
				boxTrigger.isTrigger = true;

				if (paintingBrushTexture != null) {
					painter.brushTexture = paintingBrushTexture;
				}
				if (erasingBrushTexture != null) {
					painter.eraseBrushTexture = erasingBrushTexture;
				}

				if (paintWhenApply) {
					painter.accumulativePainting = false;
					painter.paintAllWhenChange = true;
				}
			}
		}
	}

	/// <summary>
	/// Creates a child at the zone's own position, named from texturePainterName or
	/// "TexturePainter" when that field is empty.
	/// </summary>
	public void GenerateTexturePainter() {
		string name = "TexturePainter";

		if (!string.IsNullOrEmpty (texturePainterName)) {
			name = texturePainterName;
		}

		GameObject go = new GameObject (name);
		TexturePainter texturePainter = go.AddComponent<TexturePainter> ();
		go.transform.SetParent (transform, false);
		go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y, this.transform.position.z);
	}

	/// <summary>
	/// Same as GenerateTexturePainter, for a setter named from textureSetterName.
	/// </summary>
	public void GenerateTextureSetter() {
		string name = "TextureSetter";

		if (!string.IsNullOrEmpty (textureSetterName)) {
			name = textureSetterName;
		}

		GameObject go = new GameObject (name);
		TextureSetter textureSetter = go.AddComponent<TextureSetter> ();
		go.transform.SetParent (transform, false);
		go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y, this.transform.position.z);
	}

	public bool ExistAnyComponent()
	{
		MakeUpZone makeUpZone = GetComponent<MakeUpZone>();
		TexturePainter[] painters = makeUpZone.GetPainterComponets();
		TextureSetter[] setters = makeUpZone.GetSetterComponets();
		// && binds tighter than ||, so this is true when either array is non-empty.
		if (painters != null && painters.Length > 0 || setters != null && setters.Length > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Checks only for a SpriteRenderer with a sprite. GenerateScriptablesContentFromSpriteRenderer
	/// also needs a texture, a material and an id, so passing here does not ensure that generation
	/// succeeds.
	/// </summary>
	public bool AreValidComponents()
	{
		MakeUpZone makeUpZone = GetComponent<MakeUpZone>();
		TexturePainter[] painters = makeUpZone.GetPainterComponets();
		if (painters != null)
		{
			for(int i = 0; i < painters.Length; i++)
			{
				TexturePainter painter = painters[i];
				SpriteRenderer sprite = painter.GetComponent<SpriteRenderer>();
				// Check components in TexturePainter
				if (sprite == null || sprite.sprite == null) {
					return false;
				}
			}
		}

		TextureSetter[] setters = makeUpZone.GetSetterComponets();
		if (setters != null)
		{
			for(int i = 0; i < setters.Length; i++)
			{
				TextureSetter setter = setters[i];
				SpriteRenderer sprite = setter.GetComponent<SpriteRenderer>();
				// Check components in TextureSetter
				if (sprite == null || sprite.sprite == null) {
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Null when there is no parent MakeUpManagerTool.
	/// </summary>
	public MakeUpDatabase GetMakeUpDatabase() {
		MakeUpManagerTool makeUpManagerTool = GetComponentInParent<MakeUpManagerTool>();
		if (makeUpManagerTool == null)
			return null;

		return makeUpManagerTool.GetMakeUpDatabase();
	}
}
