using UnityEngine;

// Tool type of a main make-up scroll item.
public class BodyPaintToolData : MonoBehaviour
{
	public BodyPaintToolType toolType;
}
