// Stand-in for the localisation plug-in's Language: reads the text tables Languages/<CODE>/<Sheet> (Key<TAB>Text lines), the chosen language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Language
{
	const string PrefsKey = "Language";
	const string DefaultSheet = "Ui";
	static readonly Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();

	public static string Get(string key)
	{
		return Get(key, DefaultSheet);
	}

	public static string Get(string key, string sheet)
	{
		string text;
		if (Sheet(CurrentLanguage(), sheet).TryGetValue(key, out text) || Sheet(LanguageCode.EN, sheet).TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	public static LanguageCode CurrentLanguage()
	{
		LanguageCode code;
		if (Enum.TryParse(PlayerPrefs.GetString(PrefsKey, "EN"), out code))
		{
			return code;
		}
		return LanguageCode.EN;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		PlayerPrefs.SetString(PrefsKey, code.ToString());
	}

	public static LanguageCode LanguageNameToCode(SystemLanguage name)
	{
		switch (name.ToString())
		{
			case "Korean":
				return LanguageCode.KO;
			case "Japanese":
				return LanguageCode.JA;
			case "Spanish":
				return LanguageCode.ES;
			case "Portuguese":
				return LanguageCode.PS;
			default:
				return LanguageCode.EN;
		}
	}

	static Dictionary<string, string> Sheet(LanguageCode code, string sheet)
	{
		string path = "Languages/" + code + "/" + sheet;
		string cacheKey = Engine.ResourcesPath + "|" + path;
		Dictionary<string, string> table;
		if (sheets.TryGetValue(cacheKey, out table))
		{
			return table;
		}
		table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset != null && asset.text != null)
		{
			foreach (string line in asset.text.Split('\n'))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
				{
					table[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r');
				}
			}
		}
		sheets[cacheKey] = table;
		return table;
	}
}
