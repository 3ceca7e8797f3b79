/// <summary>
/// Scene event data slot.
/// </summary>
public class SceneEventDataSlot : SceneEventData
{
    public string currentState;
 
    /// <summary>
    /// The id is fixed to the slot event, and currentState carries the slot value.
    /// </summary>
    public SceneEventDataSlot(string currentState)
    {
        id = SceneEventDefs.EVENT_ID_SLOT;
        this.currentState = currentState;
    }
}
