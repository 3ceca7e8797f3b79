/*
 * Serializable tool entry; a non-null pattern makes ColorizeUtils apply it instead of bgColor.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class ToolData
{

	public string id;
	
	public bool isPurchase;
	public string purchaseId;

	[SerializeField]
	public ColorizeColor colorConfig;

	public Texture2D texture;
	public Texture2D pattern;
}
