/*
 * Sets the sprite of a SpriteRenderer, a UI Image or both from an array, either by index or by
 * stepping forward with wraparound.
 */
using UnityEngine;

/// <summary>
/// This class allows to easily create a Sprite Animation for a renderer
/// </summary> 
public class SetSpriteSequence : MonoBehaviour 
{
	[Header("Works with Image and with SpriteRenderer (even at the same time)")]
	public SpriteRenderer spriteRenderer = null;
	public UnityEngine.UI.Image imageRenderer = null;
	public Sprite[] spriteSequence = null;
	public int pivot = 0;
	public bool loop = true;
	public void SetSprite(int index)
	{
		// A missing array or an out-of-range index leaves both sprites unchanged.
		if(spriteSequence == null || index < 0 || index >= spriteSequence.Length) return;

		if(spriteRenderer != null)
			spriteRenderer.sprite = spriteSequence[index];

		if(imageRenderer != null)
			imageRenderer.sprite = spriteSequence[index];
	}
	public void SetNextSprite()
	{		
		pivot++;
		// Wraps around: with four sprites and pivot at 3, the next call shows index 0.
		pivot = pivot % spriteSequence.Length;
		SetSprite(pivot);
	}
}
