/// <summary>
/// What a lock covers; read from the payments JSON as a number in this order (0 items, 1 scene).
/// </summary>
public enum LockTargetModeEnum
{
	ITEMS,
	SCENE,
	NONE
}
