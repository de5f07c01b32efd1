/*
 * Loads translation tables from JSON text assets under Resources/Lang once, keyed by entry id. A
 * lookup picks a table and checks the id. It then reads the field named by the static lang code,
 * using English when that read throws. Plain tables hold one string per language. Item tables hold
 * a string array per language: index 0 is the name and index 1 the description. GetSystemLanguage
 * maps the OS language to the same codes the lookups switch on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
	/// <summary>
	/// Current language code read by every lookup; a code not in the switch makes
	/// GetTextFromDictionary return null.
	/// </summary>
	public static string lang = "en";

	/// <summary>
	/// Runs once before the first use of any static member, so all tables exist before any lookup.
	/// A missing asset or a repeated id throws here and leaves the class unusable.
	/// </summary>
	static LanguageManager()
	{
		menuDictionary = ConvertToDictionary(LoadData("Lang/Menu"));
		tutorialDictionary = ConvertToDictionary(LoadData("Lang/Tutorial"));
		notificationsDictionary = ConvertToDictionary(LoadData("Lang/Notifications"));
		playerSaysDictionary = ConvertToDictionary(LoadData("Lang/PlayerSays"));
		tipsDictionary = ConvertToDictionary(LoadData("Lang/Tips"));
		questsDictionary = ConvertToDictionary(LoadData("Lang/Quests"));
		subquestsDictionary = ConvertToDictionary(LoadData("Lang/Subquests"));

		// ITEM TYPES
		itemsDictionary = ConvertToDictionary(LoadItemData("Lang/Items"));
		interactableItemsDictionary = ConvertToDictionary(LoadData("Lang/InteractableItems"));
		tableItemsDictionary = ConvertToDictionary(LoadItemData("Lang/TableItems"));
		buildingItemsDictionary = ConvertToDictionary(LoadItemData("Lang/BuildingItems"));
	}

	/// <summary>
	/// Loads the TextAsset at a Resources-relative path given without extension, and parses its
	/// text into an array.
	/// </summary>
	private static LangData[] LoadData(string path)
    {
		return JsonHelper.getJsonArray<LangData>(Resources.Load<TextAsset>(path).text);
	}

	private static ItemLangData[] LoadItemData(string path)
	{
		return JsonHelper.getJsonArray<ItemLangData>(Resources.Load<TextAsset>(path).text);
	}

	/// <summary>
	/// ToDictionary throws on a repeated id, so ids must be unique within each asset.
	/// </summary>
	private static Dictionary<int, LangData> ConvertToDictionary(LangData[] langData)
    {
		return langData.ToDictionary(key => key.id);
	}

	private static Dictionary<int, ItemLangData> ConvertToDictionary(ItemLangData[] langData)
	{
		return langData.ToDictionary(key => key.id);
	}

	/// <summary>
	/// One translated string per language code; field names match the codes stored in lang.
	/// </summary>
	[System.Serializable]
	public class LangData
	{
		public int id;
		public string en;
		public string pl;
		public string ru;
		public string zh;
		public string cz;
		public string pt;
		public string es;
		public string de;
		public string tr;

	}

	/// <summary>
	/// Like LangData, but each language holds an array whose index 0 is read as the name and index
	/// 1 as the description.
	/// </summary>
	[System.Serializable]
	public class ItemLangData
	{
		public int id;
		public string[] en;
		public string[] pl;
		public string[] ru;
		public string[] zh;
		public string[] cz;
		public string[] pt;
		public string[] es;
		public string[] de;
		public string[] tr;
	}

	// TYPES
	static Dictionary<int, LangData>menuDictionary;
	static Dictionary<int, LangData> tutorialDictionary;
	static Dictionary<int, LangData> notificationsDictionary;
	static Dictionary<int, LangData> playerSaysDictionary;
	static Dictionary<int, LangData> tipsDictionary;
	static Dictionary<int, LangData> questsDictionary;
	static Dictionary<int, LangData> subquestsDictionary;
	static Dictionary<int, ItemLangData> itemsDictionary;
	static Dictionary<int, LangData> interactableItemsDictionary;
	static Dictionary<int, ItemLangData> tableItemsDictionary;
	static Dictionary<int, ItemLangData> buildingItemsDictionary;

	/// <summary>
	/// Returns null when the id is absent; LangType values other than Menu and Tutorial read the
	/// menu table.
	/// </summary>
	public static string GetLangText(int id, LangType langType)
	{
		Dictionary<int, LangData> dic = GetDictionary(langType);

		if (!dic.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, dic);
	}

	/// <summary>
	/// Returns the given fallback when the id is absent or the translation is null or empty, so
	/// callers get displayable text whenever the fallback is not null.
	/// </summary>
	public static string GetLangText(string text, int id, LangType langType)
	{
		Dictionary<int, LangData> dic = GetDictionary(langType);

		if (!dic.ContainsKey(id))
		{
			return text;
		}

		string langText = GetTextFromDictionary(id, dic);
		if (!string.IsNullOrEmpty(langText))
		{
			return langText;
		}

		return text;
	}

	public static string GetPlayerSentence(int id)
	{
		if (!playerSaysDictionary.ContainsKey(id))
		{
			return null;
		}
		return GetTextFromDictionary(id, playerSaysDictionary);
	}

	/// <summary>
	/// Only a missing id yields the fallback here; an empty or null translation is returned as it
	/// is.
	/// </summary>
	public static string GetTip(string text, int id)
    {
		if (!tipsDictionary.ContainsKey(id))
		{
			return text;
		}
		return GetTextFromDictionary(id, tipsDictionary);
	}

	public static string GetQuest(int id)
	{
		if (!questsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, questsDictionary);
	}

	public static string GetSubuest(int id)
	{
		if (!subquestsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, subquestsDictionary);
	}

	/// <summary>
	/// Same fallback rule as GetTip: the given text is used only when the id is absent.
	/// </summary>
	public static string GetNotification(string text, int id)
    {
		if (!notificationsDictionary.ContainsKey(id))
		{
			return text;
		}

		return GetTextFromDictionary(id, notificationsDictionary);
	}

	/// <summary>
	/// Reads index 0 of the entry's array for the current language; GetItemDescription reads index
	/// 1 of the same entry.
	/// </summary>
	public static string GetItemName(int id)
    {
		if (!itemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, itemsDictionary, 0);
	}

	public static string GetItemDescription(int id)
	{
		if (!itemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, itemsDictionary, 1);
	}

	public static string GetTableItemName(int id)
	{
		if (!tableItemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, tableItemsDictionary, 0);
	}

	public static string GetTableItemDescription(int id)
	{
		if (!tableItemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, tableItemsDictionary, 1);
	}

	/// <summary>
	/// Interactable items use the single-string table, so they have a name but no description
	/// index.
	/// </summary>
	public static string GetInteractableItemName(int id)
	{
		if (!interactableItemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, interactableItemsDictionary);
	}

	/// <summary>
	/// Only Menu and Tutorial have their own tables here; every other type falls through to the
	/// menu table.
	/// </summary>
	static Dictionary<int, LangData> GetDictionary(LangType langType)
    {
        switch (langType)
        {
			case LangType.Menu: return menuDictionary;
			case LangType.Tutorial: return tutorialDictionary;
		}

		return menuDictionary;
    }

	public static string GetBuildingItemName(int id)
	{
		if (!buildingItemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, buildingItemsDictionary, 0);
	}

	public static string GetBuildingItemDescription(int id)
	{
		if (!buildingItemsDictionary.ContainsKey(id))
		{
			return null;
		}

		return GetTextFromDictionary(id, buildingItemsDictionary, 1);
	}


	/// <summary>
	/// English returns directly, with no fallback. For other codes, English is used only if reading
	/// the field throws. A null or empty field is returned as it is. An unrecognized code returns
	/// null.
	/// </summary>
	public static string GetTextFromDictionary(int id, Dictionary<int, LangData> lang_dictionary)
    {
		string the_lang = lang;

		switch (the_lang)
		{
			case "en": return lang_dictionary[id].en;

			case "pl":
				try {the_lang = lang_dictionary[id].pl;}
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "ru":
				try { the_lang = lang_dictionary[id].ru; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "zh":
				try { the_lang = lang_dictionary[id].zh; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "cz":
				try { the_lang = lang_dictionary[id].cz; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "pt":
				try { the_lang = lang_dictionary[id].pt; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "es":
				try { the_lang = lang_dictionary[id].es; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "de":
				try { the_lang = lang_dictionary[id].de; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			case "tr":
				try { the_lang = lang_dictionary[id].tr; }
				catch { the_lang = lang_dictionary[id].en; }
				break;

			default: return null;
		}

		return the_lang;
	}

	/// <summary>
	/// If a language's array is null or too short for array_pos, the read throws and the English
	/// element is used instead. For example, pl holding only a name gives the English text for
	/// array_pos 1. The English case itself is unguarded and throws if en lacks that index.
	/// </summary>
	public static string GetTextFromDictionary(int id, Dictionary<int, ItemLangData> lang_dictionary, int array_pos)
	{
		string the_lang = lang;

		switch (the_lang)
		{
			case "en": return lang_dictionary[id].en[array_pos];

			case "pl":
				try { the_lang = lang_dictionary[id].pl[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "ru":
				try { the_lang = lang_dictionary[id].ru[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "zh":
				try { the_lang = lang_dictionary[id].zh[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "cz":
				try { the_lang = lang_dictionary[id].cz[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "pt":
				try { the_lang = lang_dictionary[id].pt[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "es":
				try { the_lang = lang_dictionary[id].es[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "de":
				try { the_lang = lang_dictionary[id].de[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			case "tr":
				try { the_lang = lang_dictionary[id].tr[array_pos]; }
				catch { the_lang = lang_dictionary[id].en[array_pos]; }
				break;

			default: return null;
		}

		return the_lang;
	}

	/// <summary>
	/// All Chinese variants map to zh and Czech to cz, matching the data field names; any other
	/// language falls back to en.
	/// </summary>
	public static string GetSystemLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Polish: return "pl";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.Chinese: return "zh";
			case SystemLanguage.ChineseSimplified: return "zh";
			case SystemLanguage.ChineseTraditional: return "zh";
			case SystemLanguage.Czech: return "cz";
			case SystemLanguage.Portuguese: return "pt";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Turkish: return "tr";
			default:
				return "en";
		}
	}
}
