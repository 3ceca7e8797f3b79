/// <summary>
/// What engages a scene lock; read from the payments JSON as a number (0 the timer, "TimerTrigger").
/// </summary>
public enum LockTriggerModeEnum
{
	TIMER_TRIGGER,
	EVENT_TRIGGER,
	MIX_TRIGGER
}
