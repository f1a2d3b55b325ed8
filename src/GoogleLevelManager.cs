using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;

public static class GoogleLevelManager
{
	private struct SheetInfo
	{
		public int ID;

		public string title;
	}

	private const string GOOGLE_DOCS_LINK = "https://docs.google.com/spreadsheet/pub?key=YOUR_SPREADSHEET_KEY&output=csv&gid=0";

	private static string urlRequestProxy = "http://www.M2H.nl/unity/editorPageProxy.php";

	private static string FILENAME = "googleLevels";

	private static string LEVELS_FILE = "Assets/Resources/" + FILENAME + ".txt";

	private static LevelsSettings _settings = null;

	public static LevelsSettings GetLevelSettings()
	{
		if (_settings == null)
		{
			LoadSettingsFromFile();
		}
		return _settings;
	}

	public static void LoadSettingsFromFile()
	{
		string text = null;
		if (GardaDexDebugSettings._isDebug && PlayerPrefs.HasKey("LEVELS"))
		{
			text = PlayerPrefs.GetString("LEVELS");
		}
		if (text == null)
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load(FILENAME) as UnityEngine.TextAsset;
			if (textAsset != null)
			{
				text = textAsset.text;
			}
		}
		if (text != null)
		{
			try
			{
				_settings = JsonMapper.ToObject<LevelsSettings>(text);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogError("Exception deserializing setting!" + ex.Message);
				_settings = new LevelsSettings();
			}
		}
		else
		{
			_settings = new LevelsSettings();
			UnityEngine.Debug.LogError("Could not open file" + LEVELS_FILE);
		}
	}

	public static void SaveSettingsToFile()
	{
	}

	public static void LoadGoogleDocs(bool saveAfterLoading)
	{
		EtceteraAndroid.showToast("Loading from google docs", false);
		string text = GOOGLE_DOCS_LINK;
		UnityEngine.Debug.Log("Loading gDocspage: " + text);
		List<SheetInfo> sheetIDs = GetSpreadSheetIDs(text);
		UnityEngine.Debug.Log("Got spreadSheetIds: " + sheetIDs.Count);
		for (int num = sheetIDs.Count - 1; num >= 0; num--)
		{
			UnityEngine.Debug.Log("Loading spreadSheet: " + sheetIDs[num].title);
			int iD = sheetIDs[num].ID;
			string text2 = text.Replace("gid=0", "gid=" + iD) + "&" + UnityEngine.Random.Range(0, 1000000);
			string webpage = GetWebpage(text2);
			if (!(webpage != string.Empty))
			{
				UnityEngine.Debug.Log("Unable to receive data");
				continue;
			}
			webpage = CleanData(webpage);
			if (webpage.StartsWith("<html>") || webpage.StartsWith("<!DOCTYPE html>"))
			{
				UnityEngine.Debug.LogError("Sheet #" + iD + " does not exist!");
				continue;
			}
			UnityEngine.Debug.Log("Found data: " + webpage);
			if (num == 0)
			{
				string title = sheetIDs[num].title;
				if (!ParseData(webpage, title))
				{
					UnityEngine.Debug.Log("Failed Parsing Data ");
				}
			}
		}
		EtceteraAndroid.showToast("Loading done", false);
		if (GardaDexDebugSettings._isDebug)
		{
			string data = JsonMapper.ToJson(_settings);
			PlayerPrefs.SetString("LEVELS", data);
		}
		if (saveAfterLoading)
		{
			SaveSettingsToFile();
		}
	}

	private static List<SheetInfo> GetSpreadSheetIDs(string gDocsUrl)
	{
		Match match = Regex.Match(gDocsUrl, "key=(?<gDocsKey>[^&#]+)");
		string value = match.Groups["gDocsKey"].Value;
		string gDocsUrl2 = "https://spreadsheets.google.com/spreadsheet/pub?key=" + value;
		List<SheetInfo> list = new List<SheetInfo>();
		list = GetSheetIDs(gDocsUrl2, list);
		if (list.Count > 0)
		{
			GetSheetIDs(gDocsUrl2 + "&gid=" + list[0].ID, list);
		}
		if (list.Count == 0)
		{
			UnityEngine.Debug.LogWarning("No sheets found, or your spreadsheet has only 1 sheet. We are assuming that the first sheet has ID '0'. (You can fix this by simply adding a second sheet as this will allow ID lookup via HTML output)");
			SheetInfo item = default(SheetInfo);
			item.ID = 0;
			item.title = "Sheet1";
			list.Add(item);
		}
		return list;
	}

	private static List<SheetInfo> GetSheetIDs(string URL, List<SheetInfo> sheetList)
	{
		string webpage = GetWebpage(URL);
		MatchCollection matchCollection = Regex.Matches(webpage, ";gid=(?<sheetID>[0-9]+)\">(?<sheetTitle>[^<]+)</");
		foreach (Match item in matchCollection)
		{
			int num = int.Parse(item.Groups["sheetID"].Value);
			string value = item.Groups["sheetTitle"].Value;
			bool flag = false;
			foreach (SheetInfo sheet in sheetList)
			{
				if (sheet.ID == num)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				SheetInfo item2 = default(SheetInfo);
				item2.ID = num;
				item2.title = value;
				sheetList.Add(item2);
			}
		}
		return sheetList;
	}

	private static string GetWebpage(string url)
	{
		UnityEngine.WWW wWW = new UnityEngine.WWW(url);
		while (!wWW.isDone)
		{
		}
		if (wWW.error == null)
		{
			return wWW.text;
		}
		UnityEngine.Debug.LogWarning("Error grabbing gDocs data:" + wWW.error);
		UnityEngine.Debug.LogWarning("Trying again via proxy. Switch to standalone target to prevent this!");
		UnityEngine.WWWForm wWWForm = new UnityEngine.WWWForm();
		wWWForm.AddField("page", url);
		UnityEngine.WWW wWW2 = new UnityEngine.WWW(urlRequestProxy, wWWForm);
		while (!wWW2.isDone)
		{
		}
		if (wWW2.error == null)
		{
			return wWW2.text;
		}
		UnityEngine.Debug.LogError(wWW2.error);
		return string.Empty;
	}

	private static string CleanData(string data)
	{
		int num = data.IndexOf("\n\n\n[");
		if (num != -1)
		{
			data = data.Substring(0, num);
		}
		string[] array = new string[4];
		string[] replacements = new string[4];
		int num2 = 0;
		int num3 = 0;
		array[num2++] = " \\[[0-9]+\\],";
		replacements[num3++] = ",";
		array[num2++] = " \\[[0-9]+\\]\"";
		replacements[num3++] = "\"";
		array[num2++] = " \\[[0-9]+\\]([\\n\\r$]+)";
		replacements[num3++] = "$1";
		array[num2++] = " \\[[0-9]+\\]\\Z";
		replacements[num3++] = string.Empty;
		return PregReplace(data, array, replacements);
	}

	private static string PregReplace(string input, string[] pattern, string[] replacements)
	{
		if (replacements.Length != pattern.Length)
		{
			throw new ArgumentException("Replacement and Pattern Arrays must be balanced");
		}
		for (int i = 0; i < pattern.Length; i++)
		{
			input = Regex.Replace(input, pattern[i], replacements[i]);
		}
		return input;
	}

	private static bool ParseData(string data, string title)
	{
		if (_settings == null)
		{
			_settings = new LevelsSettings();
		}
		if (_settings._levelSettings == null)
		{
			_settings._levelSettings = new List<OneLevelSetting>();
		}
		_settings._levelSettings.Clear();
		string[] array = data.Split(new string[1]
		{
			"\n"
		}, StringSplitOptions.None);
		int num = 0;
		while (num < array.Length)
		{
			string[] array2 = array[num].Split(new string[1]
			{
				","
			}, StringSplitOptions.None);
			if (array2[0] == "_level")
			{
				ParseLevels(array, ref num);
				continue;
			}
			num++;
		}
		return true;
	}

	private static void ParseLevels(string[] lines, ref int index)
	{
		index++;
		OneLevelSetting oneLevelSetting = new OneLevelSetting();
		oneLevelSetting._storytext = null;
		oneLevelSetting._tutorials = new List<Tutorial>();
		string[] array = lines[index].Split(new string[1]
		{
			","
		}, StringSplitOptions.None);
		while (array[0] != string.Empty)
		{
			ParseLevel(array, oneLevelSetting);
			index++;
			if (index < lines.Count())
			{
				array = lines[index].Split(new string[1]
				{
					","
				}, StringSplitOptions.None);
				continue;
			}
			array[0] = string.Empty;
		}
		_settings._levelSettings.Add(oneLevelSetting);
	}

	private static string ClearString(string val)
	{
		return val.Replace("\"", string.Empty);
	}

	private static void ParseLevel(string[] entries, OneLevelSetting level)
	{
		if (level._dinoSpawns == null)
		{
			level._dinoSpawns = new List<DinoSpawn>();
			level._specialSpawns = new List<SpecialSpawn>();
		}
		DinoSpawn item = new DinoSpawn();
		level._level = int.Parse(ClearString(entries[0]));
		level._background = int.Parse(ClearString(entries[1]));
		item._dinoId = int.Parse(ClearString(entries[2]));
		item._dinoSpawntime = float.Parse(ClearString(entries[3]), CultureInfo.InvariantCulture);
		item._dinoBucket = int.Parse(ClearString(entries[4]));
		level._dinoSpawns.Add(item);
		if (entries[5] != string.Empty)
		{
			level._storytext = ClearString(entries[5]);
		}
		if (entries[6] != string.Empty && entries[7] != string.Empty)
		{
			Tutorial item2 = new Tutorial();
			item2._time = float.Parse(ClearString(entries[6]), CultureInfo.InvariantCulture);
			item2._id = int.Parse(ClearString(entries[7]));
			level._tutorials.Add(item2);
		}
	}
}
