/// <summary>
/// Definitions shared by the drag code.
/// </summary>
public class DragDefinitions
{
	// Axis along which a drag is measured; ANY measures the full distance.
	public enum MovementDirection
	{
		HORIZONTAL,
		VERTICAL,
		ANY
	}
}
