/*
 * Clicking the object clears its sprite and then raises OnTextureDropped. OnMouseDown is called
 * only when the object also has a collider.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TextureDropOnTouch : MonoBehaviour {

	public delegate void OnTextureDroppedDelegate ();
	public event OnTextureDroppedDelegate OnTextureDropped;

	private SpriteRenderer spriteRenderer;

	void Awake() {
		spriteRenderer = GetComponent <SpriteRenderer> ();
	}
		
	private void OnMouseDown () {
		spriteRenderer.sprite = null;
		if (OnTextureDropped != null) {
			OnTextureDropped ();
		}
	}
}
