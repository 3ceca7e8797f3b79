using UnityEngine;

/// <summary>
/// A material with a paint offset.
/// </summary>
public class DataSleeves : DataMaterial
{
	/// <summary>
	/// Indica el offset de pintura que se tomará en cuenta.
	/// </summary>
	public Vector3 offSet;
}
