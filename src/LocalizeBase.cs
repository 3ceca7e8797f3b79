/// <summary>
/// Base for localizing components: holds an id and a no-op Localize.
/// </summary>
public class LocalizeBase : CustomMono 
{
	public string id = string.Empty;

	public virtual string GetLocalizationId ()
	{
		return id;
	}

	public virtual void Localize ()
	{
	}
}
