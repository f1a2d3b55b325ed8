/*
 * Loads level definitions into a cached LevelsSettings, either from JSON or by fetching a
 * published spreadsheet as CSV. The JSON comes from a debug PlayerPrefs copy or from a Resources
 * text asset. The spreadsheet path finds sheet IDs by scraping the published HTML, downloads each
 * sheet's CSV, and strips bracketed number markers. It then turns the rows after each "_level"
 * marker row into OneLevelSetting entries. GetLevelSettings triggers the file load on first use,
 * while LoadGoogleDocs replaces the level list and, in debug mode, saves it as JSON under the key
 * the loader reads first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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

	/// <summary>
	/// Shared cache, null until the first load; LoadSettingsFromFile and ParseData both leave it
	/// non-null.
	/// </summary>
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
		string levelsContent = null;
		// In debug mode, a JSON copy saved by LoadGoogleDocs wins over the bundled asset.
		if (GardaDexDebugSettings._isDebug && PlayerPrefs.HasKey("LEVELS"))
		{
			levelsContent = PlayerPrefs.GetString("LEVELS");
		}
		if (levelsContent == null)
		{
			// Resources.Load takes the asset name without its extension, so this reads the
			// googleLevels text asset from a Resources folder.
			TextAsset levels = Resources.Load(FILENAME) as TextAsset;
			if (levels != null)
			{
				levelsContent = levels.text;
			}
		}
		if (levelsContent != null)
		{
			try
			{
				_settings = JsonMapper.ToObject<LevelsSettings>(levelsContent);
			}
			catch (Exception e)
			{
				// Malformed JSON falls back to an empty settings object, so callers get a non-null
				// object whose level list is null.
				Debug.LogError("Exception deserializing setting!" + e.Message);
				_settings = new LevelsSettings();
			}
		}
		else
		{
			_settings = new LevelsSettings();
			Debug.LogError("Could not open file" + LEVELS_FILE);
		}
	}

	public static void SaveSettingsToFile()
	{
	}

	public static void LoadGoogleDocs(bool saveAfterLoading)
	{
		EtceteraAndroid.showToast("Loading from google docs", false);
		string url = GOOGLE_DOCS_LINK;
		Debug.Log("Loading gDocspage: " + url);
		List<SheetInfo> spreadSheetIDs = GetSpreadSheetIDs(url);
		Debug.Log("Got spreadSheetIds: " + spreadSheetIDs.Count);
		// Sheets are visited from last to first. Every sheet is downloaded and checked, but only
		// the sheet at index 0 is parsed, and ParseData clears the level list before filling it.
		for (int i = spreadSheetIDs.Count - 1; i >= 0; i--)
		{
			Debug.Log("Loading spreadSheet: " + spreadSheetIDs[i].title);
			int sheetID = spreadSheetIDs[i].ID;
			// The appended random number makes the request URL differ between calls, e.g.
			// "...gid=5&482113".
			string urlForSheet = url.Replace("gid=0", "gid=" + sheetID) + "&" + UnityEngine.Random.Range(0, 1000000);
			string data = GetWebpage(urlForSheet);
			// GetWebpage returns an empty string only when both the direct request and the proxy
			// request fail.
			if (data == string.Empty)
			{
				Debug.Log("Unable to receive data");
				continue;
			}
			data = CleanData(data);
			// An HTML page instead of CSV is treated as a gid that does not resolve to a sheet.
			if (data.StartsWith("<html>") || data.StartsWith("<!DOCTYPE html>"))
			{
				Debug.LogError("Sheet #" + sheetID + " does not exist!");
				continue;
			}
			Debug.Log("Found data: " + data);
			if (i == 0)
			{
				if (!ParseData(data, spreadSheetIDs[i].title))
				{
					Debug.Log("Failed Parsing Data ");
				}
			}
		}
		EtceteraAndroid.showToast("Loading done", false);
		// Stores the result under the "LEVELS" key, which LoadSettingsFromFile checks first in
		// debug mode.
		if (GardaDexDebugSettings._isDebug)
		{
			string jsonData = JsonMapper.ToJson(_settings);
			PlayerPrefs.SetString("LEVELS", jsonData);
		}
		if (saveAfterLoading)
		{
			SaveSettingsToFile();
		}
	}

	private static List<SheetInfo> GetSpreadSheetIDs(string gDocsUrl)
	{
		// Takes the key parameter up to the next & or #; e.g. "key=abc&output=csv" yields "abc".
		string gDocsKey = Regex.Match(gDocsUrl, "key=(?<gDocsKey>[^&#]+)").Groups["gDocsKey"].Value;
		string url = "https://spreadsheets.google.com/spreadsheet/pub?key=" + gDocsKey;
		List<SheetInfo> sheetList = new List<SheetInfo>();
		// The first request lists the sheet links on the default page. The second request, made
		// for the first gid found, can add links missing from the first page, and GetSheetIDs
		// skips duplicates.
		sheetList = GetSheetIDs(url, sheetList);
		if (sheetList.Count > 0)
		{
			GetSheetIDs(url + "&gid=" + sheetList[0].ID, sheetList);
		}
		// With no links found, a single sheet with ID 0 is assumed.
		if (sheetList.Count == 0)
		{
			Debug.LogWarning("No sheets found, or your spreadsheet has only 1 sheet. We are assuming that the first sheet has ID '0'. (You can fix this by simply adding a second sheet as this will allow ID lookup via HTML output)");
			SheetInfo sheetInfo;
			sheetInfo.ID = 0;
			sheetInfo.title = "Sheet1";
			sheetList.Add(sheetInfo);
		}
		return sheetList;
	}

	/// <summary>
	/// Scrapes links shaped like ;gid=N"&gt;Title&lt;/ from the HTML and appends each ID not
	/// already present; sheetList is changed in place and also returned.
	/// </summary>
	private static List<SheetInfo> GetSheetIDs(string URL, List<SheetInfo> sheetList)
	{
		string webdata = GetWebpage(URL);
		MatchCollection idMatches = Regex.Matches(webdata, ";gid=(?<sheetID>[0-9]+)\">(?<sheetTitle>[^<]+)</");
		foreach (Match currentMatch in idMatches)
		{
			// The pattern admits only digits, but a number beyond int range makes int.Parse throw.
			int matchedID = int.Parse(currentMatch.Groups["sheetID"].Value);
			string matchedTitle = currentMatch.Groups["sheetTitle"].Value;
			bool exists = false;
			foreach (SheetInfo si in sheetList)
			{
				if (si.ID == matchedID)
				{
					exists = true;
					break;
				}
			}
			if (!exists)
			{
				SheetInfo sheetInfo = new SheetInfo();
				sheetInfo.ID = matchedID;
				sheetInfo.title = matchedTitle;
				sheetList.Add(sheetInfo);
			}
		}
		return sheetList;
	}

	private static string GetWebpage(string url)
	{
		// Blocks the calling thread by polling isDone until the request finishes.
		WWW client = new WWW(url);
		while (!client.isDone)
		{
		}
		if (client.error == null)
		{
			return client.text;
		}
		Debug.LogWarning("Error grabbing gDocs data:" + client.error);
		Debug.LogWarning("Trying again via proxy. Switch to standalone target to prevent this!");
		// On failure, the same URL is posted as the "page" field to the proxy endpoint, which is
		// also polled to completion.
		WWWForm form = new WWWForm();
		form.AddField("page", url);
		WWW proxy = new WWW(urlRequestProxy, form);
		while (!proxy.isDone)
		{
		}
		if (proxy.error == null)
		{
			return proxy.text;
		}
		Debug.LogError(proxy.error);
		return string.Empty;
	}

	private static string CleanData(string data)
	{
		// Cuts off everything from a run of blank lines followed by '[' to the end of the text.
		int footerIndex = data.IndexOf("\n\n\n[");
		if (footerIndex != -1)
		{
			data = data.Substring(0, footerIndex);
		}
		string[] pattern = new string[4];
		string[] replacements = new string[4];
		int pos = 0;
		int rep = 0;
		// Each pattern removes a space plus a bracketed number, e.g. "Title [3]," becomes
		// "Title,". The four patterns cover such a marker before a comma, before a quote, before
		// line breaks, or at the end of the text.
		pattern[pos++] = " \\[[0-9]+\\],";
		replacements[rep++] = ",";
		pattern[pos++] = " \\[[0-9]+\\]\"";
		replacements[rep++] = "\"";
		pattern[pos++] = " \\[[0-9]+\\]([\\n\\r$]+)";
		replacements[rep++] = "$1";
		pattern[pos++] = " \\[[0-9]+\\]\\Z";
		replacements[rep++] = string.Empty;
		return PregReplace(data, pattern, replacements);
	}

	private static string PregReplace(string input, string[] pattern, string[] replacements)
	{
		// Patterns and replacements are paired by index and applied in order.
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
		// Existing levels are discarded, so the result holds only the levels from this sheet.
		_settings._levelSettings.Clear();
		string[] lines = data.Split('\n');
		int i = 0;
		while (i < lines.Length)
		{
			string[] split = lines[i].Split(',');
			// ParseLevels moves i past the whole block, which is why i is not incremented here.
			if (split[0] == "_level")
			{
				ParseLevels(lines, ref i);
				continue;
			}
			i++;
		}
		return true;
	}

	private static void ParseLevels(string[] lines, ref int index)
	{
		// Skips the marker row. The block then runs until a row with an empty first cell, or the
		// end of the lines, and each row adds one spawn to a single OneLevelSetting.
		index++;
		OneLevelSetting oneLevelSetting = new OneLevelSetting();
		oneLevelSetting._storytext = null;
		oneLevelSetting._tutorials = new List<Tutorial>();
		string[] split = lines[index].Split(',');
		while (split[0] != string.Empty)
		{
			ParseLevel(split, oneLevelSetting);
			index++;
			if (index < lines.Length)
			{
				split = lines[index].Split(',');
				continue;
			}
			// Forces the loop to stop after the last line.
			split[0] = string.Empty;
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
		DinoSpawn spawn = new DinoSpawn();
		// Columns: 0 level, 1 background, 2 dino id, 3 spawn time, 4 bucket, 5 optional story
		// text, 6 and 7 optional tutorial time and id. Each row needs at least eight cells. Every
		// row overwrites the level and background, so the last row's values remain. Floats use the
		// invariant culture, so "1.5" parses in any locale.
		level._level = int.Parse(ClearString(entries[0]));
		level._background = int.Parse(ClearString(entries[1]));
		spawn._dinoId = int.Parse(ClearString(entries[2]));
		spawn._dinoSpawntime = float.Parse(ClearString(entries[3]), CultureInfo.InvariantCulture);
		spawn._dinoBucket = int.Parse(ClearString(entries[4]));
		level._dinoSpawns.Add(spawn);
		// A later non-empty story cell replaces an earlier one.
		if (entries[5] != string.Empty)
		{
			level._storytext = ClearString(entries[5]);
		}
		// A tutorial is added only when both its time and its id are present.
		if (entries[6] != string.Empty && entries[7] != string.Empty)
		{
			Tutorial tutorial = new Tutorial();
			tutorial._time = float.Parse(ClearString(entries[6]), CultureInfo.InvariantCulture);
			tutorial._id = int.Parse(ClearString(entries[7]));
			level._tutorials.Add(tutorial);
		}
	}
}
