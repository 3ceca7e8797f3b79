/*
 * Distance between two points along one axis for HORIZONTAL or VERTICAL movement, and full 3D
 * distance for any other direction.
 */
using UnityEngine;

public static class DragUtils
{
	public static float Distance(Vector3 point1, Vector3 point2,DragDefinitions.MovementDirection direction)
	{
		float dist = 0;
		
		if(direction == DragDefinitions.MovementDirection.HORIZONTAL)
		{
			dist = Mathf.Abs(point2.x - point1.x);
		}
		else if(direction == DragDefinitions.MovementDirection.VERTICAL)
		{
			dist = Mathf.Abs(point2.y - point1.y);
		}
		else
		{
			dist = Vector3.Distance(point1,point2);
		}
		
		return dist;
	}
}
