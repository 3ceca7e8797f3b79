using UnityEngine.UI;
using com.CYNORIX.PopUpsManager;

/// <summary>
/// Info popup: shows one localised text; its button closes it.
/// </summary>
public class PopUpInfoLayer : PopUpLayer
{
	public Text text;

	public void Configure(string localizationId)
	{
		text.text = LocalizationManager.Instance.GetLocalizedString(localizationId);
	}
}
