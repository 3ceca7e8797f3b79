using UnityEngine;

/// <summary>
/// One layer of a screenshot: holds a single content object placed at its origin, either a clone it owns or a borrowed object.
/// </summary>
public class ScreenShotLayer : MonoBehaviour
{
	private GameObject content;
	private bool ownsContent;

	public void ChangeContent(GameObject source, bool clone)
	{
		Reset();
		content = clone ? (GameObject)Instantiate(source) : source;
		ownsContent = clone;
		content.transform.SetParent(transform);
		content.transform.localPosition = Vector3.zero;
	}

	public bool IsEmpty()
	{
		return content == null;
	}

	// Only a clone is destroyed; a borrowed object was already given back to its owner
	public void Reset()
	{
		if (ownsContent && content != null)
			Destroy(content);
		content = null;
	}
}
