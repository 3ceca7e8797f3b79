using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Frame that shows the last photo (its content holds a TextureSetter); a tap on it reports OnPushed.
/// </summary>
public class ScreenShotLocatorManager : MonoBehaviour, IPointerClickHandler
{
	public event Action OnPushed;

	[RedNull]
	public GameObject content;

	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void SetScreenShot(Texture2D texture)
	{
		content.GetComponentInChildren<TextureSetter>().ChangeTexture(texture);
	}

	public GameObject GetContent(bool clone)
	{
		return clone ? (GameObject)Instantiate(content) : content;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (OnPushed != null)
			OnPushed();
	}
}
