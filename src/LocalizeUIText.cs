/*
 * At Start, replaces a UI Text's content with its localized string.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeUIText : LocalizeBase 
{
	public Text text;

	void Start () 
	{
		if (text == null)
		{
			text = GetComponent<Text>();
		}
		
		Localize();
	}

	public override void Localize ()
	{
		if (text != null)
		{
			// Only the first call copies the text into id, so later calls still look up the
			// original key after the text becomes a translation.
			if (id == string.Empty)
			{
				id = text.text;
			}
			
			text.text = LocalizationManager.Instance.GetLocalizedString(id);
		}
	}

	public override string GetLocalizationId ()
	{
		if (text != null)
		{
			if (id == string.Empty)
			{
				id = text.text;
			}

			return id;
		}

		return string.Empty;
	}
}
