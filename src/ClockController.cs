using UnityEngine;

public class ClockController : CustomMono 
{
	/// <summary>
	/// The sprite
	/// </summary>
	[RedNull]
	public SpriteRenderer sprite;

	/// <summary>
	/// The content
	/// </summary>
	[RedNull]
	public Transform content;

	/// <summary>
	/// The mat clone.
	/// </summary>
	private Material matClone;

	/// <summary>
	/// Two pi, one full turn in radians.
	/// </summary>
	private const float PI2 = 6.283185f;
	
	protected virtual void Start()
	{
		InitializeMaterial ();
	}

	protected virtual void InitializeMaterial()
	{
		if (matClone == null) 
		{
			// A per-instance copy so setting _Angle on one clock does not change others sharing
			// the material.
			matClone = new Material (sprite.material);
			sprite.material = matClone;
		}
	}

	public virtual void SetClock(float normalize)
	{
		InitializeMaterial ();

		// I dont know how to set "0"
		// I just reducing z to Mathf.PI 
		// please visit ClockShader for the bottom answer
		float s = Mathf.Clamp01 (normalize) * PI2 - Mathf.PI;

		if (matClone != null) 
		{
			matClone.SetFloat ("_Angle", s); 
		}
	}

	protected virtual void OnDestroy()
	{
		if (matClone != null) 
		{
			// The cloned material is not freed with the object, so it is destroyed here.
			Destroy (matClone);
		}
	}
}
