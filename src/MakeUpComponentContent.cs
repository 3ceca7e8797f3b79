/*
 * Plain holder for one make-up component's texture or sprite, material and asset file name.
 */
using UnityEngine;

public class MakeUpComponentContent {
	public string makeUpComponentId;
	public Texture2D sourceTexture;
	public Sprite sprite;
	public Material material;
	public string assetName;
}
