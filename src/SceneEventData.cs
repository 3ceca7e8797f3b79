/// <summary>
/// Data of an event raised in a scene; id tells listeners what kind of event it is.
/// </summary>
public class SceneEventData
{
	public string id;
}
