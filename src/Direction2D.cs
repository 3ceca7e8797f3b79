using System;

/// <summary>
/// Direction flags; HORIZONTAL, VERTICAL and ALL combine the four single directions.
/// </summary>
[Flags]
public enum Direction2D
{
	NONE = 0,
	UP = 1,
	DOWN = 2,
	LEFT = 4,
	RIGHT = 8,
	HORIZONTAL = LEFT | RIGHT,
	VERTICAL = UP | DOWN,
	ALL = UP | DOWN | LEFT | RIGHT
}
