/*
 * Asset holding a tool's ids, action object type, sprite and material.
 */
using UnityEngine;

public class ToolConfigStatic : ScriptableObject
{
	public string id;
	public PurchaseDefs purchaseId;
	public PurchasePopupDefs purchasePopupId;

	public ActionObjectType actionObjectType;

	public Sprite sprite;
	public Material material;
}
