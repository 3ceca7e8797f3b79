using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared store of generated textures by name, so painters with the same texture and material build it once.
/// </summary>
public class Texture2DCache : ScriptableObject
{
	Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	public Texture2D Get(string id)
	{
		Texture2D texture;
		textures.TryGetValue(id, out texture);
		return texture;
	}

	public void Add(string id, Texture2D texture)
	{
		textures[id] = texture;
	}
}
