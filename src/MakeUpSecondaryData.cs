using UnityEngine;

/// <summary>
/// Carries the make-up component id on top of the base image-to-material data.
/// </summary>
public class MakeUpSecondaryData : AutoDataMaterialFromImage
{
	public string makeUpComponentId;
}
