using System.Collections.Generic;

/// <summary>
/// One choosable make-up: the component assets applied together to a zone's painters and setters.
/// </summary>
[System.Serializable]
public class MakeUpComponentsConfiguration
{
	public string componetConfigId;
	public List<MakeUpComponentToolConfig> componentsConfig;

	// New list holding the same assets, so list edits on the copy stay off the original.
	public MakeUpComponentsConfiguration Clone()
	{
		MakeUpComponentsConfiguration newConfig = new MakeUpComponentsConfiguration();
		newConfig.componetConfigId = componetConfigId;
		if (componentsConfig != null)
			newConfig.componentsConfig = new List<MakeUpComponentToolConfig>(componentsConfig);
		return newConfig;
	}
}
