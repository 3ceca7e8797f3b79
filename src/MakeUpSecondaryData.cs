using UnityEngine;

/// <summary>
/// Carries the make-up component id on top of the base image-to-material data.
/// </summary>
public class MakeUpSecondaryData : AutoDataMaterialFromImage
{
	public string makeUpComponentId;
	// Where the item's material goes: to its make-up, to the drag tool.
	public bool applyMaterialForMakeUp;
	public bool applyMaterialForTool;
}
