using UnityEngine;

/// <summary>
/// Tool type of a main make-up scroll item.
/// </summary>
public class BodyPaintToolData : MonoBehaviour
{
	public BodyPaintToolType toolType;
}
