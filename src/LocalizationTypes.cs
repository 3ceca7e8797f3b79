/*
 * Serializable translation data: a LocalizationLanguage names a language and holds its
 * id/translation pairs, and its list starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class LocalizationItem
{
	public string id = string.Empty;
	public string translation = string.Empty;

	public LocalizationItem (string id, string translation)
	{
		this.id = id;
		this.translation = translation;
	}
}

[System.Serializable]
public class LocalizationLanguage 
{
	public string language = string.Empty;
	public List<LocalizationItem> translations;

	public LocalizationLanguage (string language)
	{
		this.language = language;
		this.translations = new List<LocalizationItem>();
	}
}
