/*
 * Unity asset holding one make-up component's id, source texture, sprite and material.
 */
using UnityEngine;

public class MakeUpComponentToolConfig : ScriptableObject {
	public string makeUpComponentId;
	public Texture2D sourceTexture;
	public Sprite sprite;
	public Material material;
}
