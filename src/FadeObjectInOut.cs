using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the sprites and UI graphics of this object and its children in or out over fadeTime seconds.
/// </summary>
public class FadeObjectInOut : MonoBehaviour
{
	public float fadeTime = 0.5f;

	private float _alpha = 1f;
	private float _target = 1f;

	public void FadeIn()
	{
		SetAlpha(0f);
		_target = 1f;
	}

	public void FadeOut()
	{
		_target = 0f;
	}

	public bool IsFading()
	{
		return _alpha != _target;
	}

	void Update()
	{
		if (IsFading())
		{
			SetAlpha(Mathf.MoveTowards(_alpha, _target, fadeTime > 0f ? Time.deltaTime / fadeTime : 1f));
		}
	}

	private void SetAlpha(float alpha)
	{
		_alpha = alpha;
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
		{
			Color c = sr.color;
			sr.color = new Color(c.r, c.g, c.b, alpha);
		}
		foreach (Graphic g in GetComponentsInChildren<Graphic>())
		{
			Color c = g.color;
			g.color = new Color(c.r, c.g, c.b, alpha);
		}
	}
}
