/*
 * Data entry that adds a sprite and two materials.
 */
using UnityEngine;

public class DataMaterial : AppDataBase
{
	public Sprite sprite;
	public Material material;
	public Material materialTool;
}
