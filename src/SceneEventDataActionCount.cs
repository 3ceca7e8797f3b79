/// <summary>
/// Scene event data action count.
/// Evento generico para saber cuantas acciones se han echo en cada escena
/// </summary>
public class SceneEventDataActionCount : SceneEventData
{    
    public int actionCount;

    /// <summary>
    /// The id is fixed to the action-count event, so listeners can cast on id alone.
    /// </summary>
    public SceneEventDataActionCount(int actionCount)
    {
        id = SceneEventDefs.EVENT_ACTION_COUNT;
        this.actionCount = actionCount;
    }
}
