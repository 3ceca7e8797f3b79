/// <summary>
/// What engages a scene lock; read from the payments JSON as a number in this order (0 timer, 1 event, 2 mix).
/// </summary>
public enum LockTriggerModeEnum
{
	TIMER_TRIGGER,
	EVENT_TRIGGER,
	MIX_TRIGGER
}
