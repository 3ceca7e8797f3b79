/// <summary>
/// Definitions shared by the drag code.
/// </summary>
public class DragDefinitions
{
	// Axis along which a drag is measured.
	public enum MovementDirection
	{
		HORIZONTAL,
		VERTICAL
	}
}
