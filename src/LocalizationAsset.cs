/*
 * Stores translations as one LocalizationLanguage per language, each holding id/text pairs, inside
 * a ScriptableObject. supportedLanguages and localizationList are parallel lists: lookups take
 * IndexOf from the first and use that index in the second, so they must be changed together. Parse
 * fills both lists from semicolon-separated text whose first non-comment line is a header of
 * languages, but only after IsFreeOfErrors accepts every row. SaveAsCsv writes the same layout
 * back. AddLanguage and AddTranslation pad with empty strings so every language holds the same
 * ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class LocalizationAsset : ScriptableObject
{
	const char SEP = ';';
	
	[RedNull]
	public TextAsset localAsset;
		
	[System.NonSerialized]
	public LocalizationLanguage currentLocalization;
	
	public List<string> supportedLanguages = new List<string>();
	
	public string defaultLanguage = string.Empty;
	[SerializeField]
	public List<LocalizationLanguage> localizationList = new List<LocalizationLanguage>();
	
	public bool trimStrings = true;
	public bool trimQuote = true;
	public bool appendQuote = true;
	
	/// <summary>
	/// The new language gets an empty entry for every id found in any language. It is appended to
	/// both lists at once so their indices stay aligned.
	/// </summary>
	public void AddLanguage(string language)
	{
		if(SupportLanguage(language))
		{
			Debug.LogWarning(string.Format("[LocalizationAsset] Language {0} already exits!!!", language));
			return;
		}
		
		LocalizationLanguage newLanguage = new LocalizationLanguage(language);

		List<string> allIDs = GetAllLanguagesIds();
		for (int i = 0; i < allIDs.Count; i++)
		{
			newLanguage.translations.Add(new LocalizationItem(allIDs[i], string.Empty));
		}

		localizationList.Add(newLanguage);
		supportedLanguages.Add(language);
		
		Debug.Log(string.Format("[LocalizationAsset] Added {0} language", language));
	}
	
	/// <summary>
	/// Removes the same index from both parallel lists.
	/// </summary>
	public void RemoveLanguage(string language)
	{
		if(SupportLanguage(language))
		{
			int index = supportedLanguages.IndexOf(language);
			if(index != -1)
			{
				supportedLanguages.RemoveAt(index);
				localizationList.RemoveAt(index);
			}
		}
	}
	
	/// <summary>
	/// Adds the id with empty text only to languages that lack it, so existing translations are
	/// kept.
	/// </summary>
	public void AddTranslation(string id)
	{
		for(int i = 0 ; i < localizationList.Count ; ++i)
		{
			if(!ExistsLocalizedId(id, localizationList[i].language))
			{
				localizationList[i].translations.Add(new LocalizationItem(id, string.Empty));
			}
		}
	}
	
	public bool SupportLanguage(string language)
	{
		return supportedLanguages.Contains(language);
	}
	
	public bool ExistsLocalizedId(string id, string language)
	{
		bool exits = false;
		
		int index = supportedLanguages.IndexOf(language);
		if(index == -1)
		{
			return false;
		}
		
		for(int i = 0 ; !exits && i < localizationList[index].translations.Count; ++i)
		{
			if(id == localizationList[index].translations[i].id)
				exits = true;
		}
		
		return exits;
	}
	
	/// <summary>
	/// An unsupported language falls back to defaultLanguage when allowed. A missing id returns the
	/// empty string, which looks the same as an empty translation. The first matching entry wins.
	/// </summary>
	public string GetLocalizedId(string id, string language, bool useDefaultIfDoesNotExist = true)
	{
		string	translation = string.Empty;

		if(!SupportLanguage(language))
		{
			Debug.LogWarning(string.Format("[LocalizationAsset] Language {0} not supported. Using {1}", language, defaultLanguage));
			if(!useDefaultIfDoesNotExist)
			{
				return string.Empty;
			}
			else
			{
				language = defaultLanguage;
			}
		}
		
		int index = supportedLanguages.IndexOf(language);
		if(index == -1)
		{
			Debug.LogWarning("[LocalizationAsset] No Default language???");
			return string.Empty;
		}
		
		for(int i = 0 ; i < localizationList[index].translations.Count; ++i)
		{
			if(id == localizationList[index].translations[i].id)
			{
				translation = localizationList[index].translations[i].translation;
				break;
			}
		}
		
		return translation;
	}
	
	/// <summary>
	/// Gathers the union of ids language by language, in first-seen order and without duplicates.
	/// </summary>
	public List<string> GetAllLanguagesIds()
	{
		List<string> result = new List<string>();

		for (int i = 0; i < localizationList.Count; i++)
		{
			LocalizationLanguage language = localizationList[i];
			for (int j = 0; j < language.translations.Count; j++)
			{
				if (!result.Contains(language.translations[j].id))
				{
					result.Add(language.translations[j].id);
				}
			}
		}

		return result;
	}
	
	public void Parse()
	{
		if(localAsset != null)
			Parse(localAsset.text);
	}

	/// <summary>
	/// Lines are split on '\n' only; a line holding just '\r' or other whitespace counts as empty.
	/// </summary>
	bool IsEmptyOrComment(string line)
	{
		//ignore whites lines
		if (string.IsNullOrEmpty(line) || line.Trim().Length == 0)
		{
			return true;
		}

		//ignore comments
		if(line.StartsWith("//") || line.StartsWith("#"))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The column count is the number of separators in the header. Example: the header "ID;en;es"
	/// gives 2, so the row "hello;Hi;Hola" passes and "hello;Hi" logs its 1-based line number. Only
	/// the header sets the result to true, so one bad row keeps it false, and text with no header
	/// gives false.
	/// </summary>
	bool IsFreeOfErrors(string text)
	{
		bool result = false;

		bool headearParsed = false;
		string[] lines = text.Split('\n');
		string[] splittedLine = null;
		
		int cols = 0;
		int row = 0;
		for (int i = 0; i < lines.Length; ++i)
		{
			if(IsEmptyOrComment(lines[i]))
				continue;
				
			if(!headearParsed)
			{
				splittedLine = lines[i].Split(SEP);
				cols = splittedLine.Length-1;
				headearParsed = true;
				result = true;
			}
			else
			{
				splittedLine = lines[i].Split(SEP);
				if((splittedLine.Length-1) == cols)
				{
					row++;
				}
				else
				{
					Debug.LogWarning(string.Format("[LocalizationAsset] Parsing error in Line {0}", i+1));
					result = false;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// When the check fails, the method returns before clearing anything, so the current data
	/// stays. Header column 0 is skipped, and each later header cell, trimmed, becomes a language.
	/// </summary>
	public void Parse(string text)
	{
		bool headearParsed = false;
		string[] lines = text.Split('\n');
		string[] splittedLine = null;
		
		//check for errors
		if(!IsFreeOfErrors(text))
		{
			return;
		}
		
		localizationList.Clear();
		for (int i = 0; i < lines.Length; ++i)
		{
			if(IsEmptyOrComment(lines[i]))
				continue;
				
			if(!headearParsed)
			{
				supportedLanguages.Clear();
				splittedLine = lines[i].Split(SEP);
				for(int j = 1 ; j < splittedLine.Length ; ++j)
				{
					supportedLanguages.Add(splittedLine[j].Trim());
					localizationList.Add(new LocalizationLanguage(splittedLine[j].Trim()));
				}
				headearParsed = true;
			}
			else
			{
				splittedLine = lines[i].Split(SEP);
				for(int j = 1 ; j < splittedLine.Length ; ++j)
				{
					// Column j of a row goes to language j-1. The text is trimmed, but the id in
					// column 0 is used as-is.
					LocalizationItem newEntry = new LocalizationItem(splittedLine[0], splittedLine[j].Trim());
					localizationList[j-1].translations.Add(newEntry);
				}
			}
		}
	}

	/// <summary>
	/// Starts with a "//" timestamp line, which Parse skips as a comment. Each separator is
	/// followed by a space that Parse's trimming removes from names and texts. With no languages,
	/// only that first line is written.
	/// </summary>
	public void SaveAsCsv(string path)
	{
		List<string> allIDs = GetAllLanguagesIds();

		StringBuilder builder = new StringBuilder();

		builder.AppendFormat("// Generated CSV {0}\n", System.DateTime.Now.ToString());

		if (supportedLanguages.Count > 0)
		{
			builder.AppendFormat("ID{0} ", SEP);
			for (int i = 0; i < supportedLanguages.Count - 1; i++)
			{
				builder.AppendFormat("{0}{1} ", supportedLanguages[i], SEP);
			}

			builder.AppendFormat("{0}\n", supportedLanguages[supportedLanguages.Count - 1]);

			// texts
			for (int i = 0; i < allIDs.Count; i++)
			{
				builder.AppendFormat("{0}{1} ", allIDs[i], SEP);

				for (int j = 0; j < supportedLanguages.Count - 1; j++)
				{
					// Passing false makes an unsupported language produce an empty cell instead of
					// the default language's text.
					builder.AppendFormat("{0}{1} ", this.GetLocalizedId(allIDs[i], supportedLanguages[j], false), SEP);
				}

				builder.AppendFormat("{0}\n", this.GetLocalizedId(allIDs[i], supportedLanguages[supportedLanguages.Count - 1], false));
			}
		}

		IOUtils.WriteFile(path, builder.ToString());
	}
}
