/*
 * Data entry that can copy its keys from a ToolConfigStatic asset.
 */
using UnityEngine;

public class DataToolConfigStatic : AppDataBase
{
	public ToolConfigStatic toolConfigStatic;

	[Tooltip("Load config from ToolConfigState on Awake")]
	public bool loadConfigOnAwake;

	/// <summary>
	/// The copy runs only when loadConfigOnAwake is set and an asset is assigned; otherwise the
	/// serialized values remain.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (loadConfigOnAwake && toolConfigStatic != null)
		{
			this.id = toolConfigStatic.id;
			this.purchaseId = toolConfigStatic.purchaseId;
			this.purchasePopupId = toolConfigStatic.purchasePopupId;
		}
	}
}
