/*
 * Holds the game's single BalanceSettings object and fills it either from JSON or from a published
 * spreadsheet. GetBalanceSettings loads on first use: in debug mode a JSON copy stored in
 * PlayerPrefs under BALANCE wins, otherwise a TextAsset from Resources is deserialized, and any
 * failure falls back to default-constructed settings. LoadGoogleDocs lists the spreadsheet's
 * sheets, downloads each sheet's CSV with blocking requests and strips extra markers from it, then
 * walks the rows section by section into a fresh BalanceSettings that replaces the current one at
 * the end. In debug mode that result is written back to PlayerPrefs, so the next
 * LoadSettingsFromFile returns it instead of the bundled asset.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public static class BalanceManager
{
	/// <summary>
	/// One sheet found on the spreadsheet's HTML page: the gid number used in CSV URLs and the
	/// title text of its link.
	/// </summary>
	private struct SheetInfo
	{
		public int ID;
		public string title;
	}
	/// <summary>
	/// Base CSV URL. LoadGoogleDocs rewrites its gid=0 part for each sheet, and GetSpreadSheetIDs
	/// reads the key parameter out of it.
	/// </summary>
	private const string GOOGLE_DOCS_LINK = "https://docs.google.com/spreadsheet/pub?key=YOUR_SPREADSHEET_KEY&output=csv&gid=0";

	// use settings to store every value
	private static BalanceSettings _settings;			// to access balance at runtime
	public static TextAsset _jsonFile;

	/// <summary>
	/// Fallback endpoint for GetWebpage. When a direct request reports an error, the target URL is
	/// posted to it as the form field page.
	/// </summary>
	private static string urlRequestProxy = "http://www.pageproxy.example/unity/editorPageProxy.php";

	/// <summary>
	/// Resources.Load takes this name without an extension. SETTINGS_FILE only appears in the error
	/// message when that load finds nothing.
	/// </summary>
	private static string FILENAME = "dinodefenderSettings";
	private static string SETTINGS_FILE = "Assets/Resources/"+FILENAME+".txt";

	/// <summary>
	/// Loads only on first access. Later calls return the same object until LoadSettingsFromFile or
	/// LoadGoogleDocs assigns a new one, so a caller holding an older reference keeps the old
	/// values.
	/// </summary>
	public static BalanceSettings GetBalanceSettings() {
		if( _settings == null ) {
			LoadSettingsFromFile();
		}
		return _settings;
	}

	public static void LoadSettingsFromFile() {
		string balanceContent = null;
		// The PlayerPrefs copy is read only in debug mode and takes priority over the bundled
		// asset; LoadGoogleDocs is what writes it.
		if( GardaDexDebugSettings._isDebug && PlayerPrefs.HasKey( "BALANCE" ) ) {
			balanceContent = PlayerPrefs.GetString( "BALANCE" );
		}
		if( balanceContent==null ) {			
			TextAsset balance = Resources.Load(FILENAME) as TextAsset;
			if( balance!=null ) {
				balanceContent = balance.text;
			}
		}
		// check if balance is set, if not load default settings
		if( balanceContent!=null ) {
			try {
				_settings = JsonMapper.ToObject<BalanceSettings>( balanceContent );
			} catch( Exception e ) {
				// Malformed JSON is logged and replaced by defaults, so a bad file still yields a
				// usable settings object.
				Debug.LogError( "Exception deserializing setting!"+e.Message );
				_settings = new BalanceSettings();
			}
		} else {
			// There is neither stored nor bundled text, so the constructor defaults are used: 15
			// dino entries and 12 weapon settings.
			_settings = new BalanceSettings();
			Debug.LogError( "Could not open file"+SETTINGS_FILE );
		}
	}

	public static void SaveSettingsToFile() {
	}


	// import balance from google docs
	public static void LoadGoogleDocs( bool saveAfterLoading ) {
		EtceteraAndroid.showToast("Loading from google docs", false);
		string url = GOOGLE_DOCS_LINK;

		// A random query value makes each request URL differ from the previous one.
		url += "&rand=" +UnityEngine.Random.Range(0, 100000000).ToString();
		Debug.Log("Loading gDocspage: " + url);

		// This object is built from defaults and assigned to _settings only after every sheet is
		// processed. A number-parsing exception thrown inside the loop therefore leaves the
		// previous _settings in place.
		BalanceSettings newBalance = new BalanceSettings();

		// Newly added, you can now have more than one sheet on your spreadsheet.
		// Locating the gDocs SpreadSheetID lets us dynamically determine these.
		List<SheetInfo> spreadSheetIDs = GetSpreadSheetIDs(url);
		Debug.Log("Got spreadSheetIds: "+spreadSheetIDs.Count );
		// Sheets are walked from last to first, but only the entry at index 0, the first in the
		// list, is parsed. The others are downloaded and logged only.
		for( int i=spreadSheetIDs.Count-1; i>=0; i-- ) {
			Debug.Log ("Loading spreadSheet: " + spreadSheetIDs[i].title);
			int sheetID = spreadSheetIDs[i].ID;
			// Example: for sheet ID 123, gid=0 becomes gid=123 and another random number is
			// appended. For ID 0 the URL keeps gid=0.
			string urlForSheet = url.Replace ("gid=0", "gid=" + sheetID) + "&" + UnityEngine.Random.Range (0, 1000000);

			string data = GetWebpage(urlForSheet);
			// GetWebpage returns an empty string when both the direct and the proxy request fail,
			// so that sheet is skipped.
			if (data != string.Empty) {				
				// Fix extra data from Google Docs!
				data = CleanData (data);				
				// An HTML page instead of CSV is taken to mean that the sheet number does not
				// exist.
				if (data.StartsWith ("<html>") || data.StartsWith ("<!DOCTYPE html>")) {
					Debug.LogError ("Sheet #" + sheetID + " does not exist!");
				} else {
					Debug.Log("Found data: "+data );
					if (i == 0) {					
						ParseData (data, spreadSheetIDs[i].title, newBalance);
					}
				}
			}
		}
		_settings = newBalance;
		EtceteraAndroid.showToast("Loading done", false);

		// The result is stored as JSON so that LoadSettingsFromFile picks it up in later debug
		// sessions ahead of the bundled asset.
		if( GardaDexDebugSettings._isDebug) {
			string jsonData = JsonMapper.ToJson(_settings);
			PlayerPrefs.SetString( "BALANCE", jsonData );
		}

		if( saveAfterLoading ) {
			SaveSettingsToFile();
		}
	}


	// SECTION 1: GET SPREADSHEET IDs
	private static List<SheetInfo> GetSpreadSheetIDs( string gDocsUrl ) {
		// Takes the key query value, up to the next & or #, from the CSV URL to build the HTML
		// page URL, whose sheet links carry each gid.
		string gDocsKey = Regex.Match(gDocsUrl, "key=(?<gDocsKey>[^&#]+)").Groups["gDocsKey"].Value;
		string url = "https://spreadsheets.google.com/spreadsheet/pub?key=" + gDocsKey;

		// Get all other sheets
		List<SheetInfo> sheetList = new List<SheetInfo>();
		sheetList = GetSheetIDs(url, sheetList);

		// Cross-reference ONLY if a sheet before the first ID, (the zero out of the box sheet), is found. This speeds up donwload time for the confirmed fact that your document only as one tab and you DIDN'T delete the default one.
		if (sheetList.Count > 0) {
			// Fetches the page again as seen from the first found sheet and merges in any further
			// IDs; GetSheetIDs skips IDs already in the list.
			GetSheetIDs(url + "&gid=" + sheetList[0].ID, sheetList);
		}

		// Nothing found, default to ID=0
		if (sheetList.Count == 0) {
			Debug.LogWarning("No sheets found, or your spreadsheet has only 1 sheet. We are assuming that the first sheet has ID '0'. (You can fix this by simply adding a second sheet as this will allow ID lookup via HTML output)");
			// With this fallback, the caller always receives at least one sheet to fetch.
			SheetInfo sheetInfo;
			sheetInfo.ID = 0;
			sheetInfo.title = "Sheet1";
			sheetList.Add(sheetInfo);
		}

		return sheetList;
	}

	private static List<SheetInfo> GetSheetIDs(string URL, List<SheetInfo> sheetList) {
		string webdata = GetWebpage(URL);		

		// Each match is a link of the form ;gid=NUMBER">TITLE</. For example, ;gid=5">Dinos</a>
		// gives ID 5 and title Dinos.
		MatchCollection idMatches = Regex.Matches(webdata, ";gid=(?<sheetID>[0-9]+)\">(?<sheetTitle>[^<]+)</");

		foreach (Match currentMatch in idMatches) {
			int matchedID = int.Parse(currentMatch.Groups["sheetID"].Value);
			string matchedTitle = currentMatch.Groups["sheetTitle"].Value;

			// Prevent duplicate entries
			bool exists = false;
			// A linear scan keeps the IDs unique. The list stays in order of first appearance, and
			// a second call only appends sheets not seen before.
			foreach(SheetInfo si in sheetList) {
				if (si.ID == matchedID) {
					exists = true;
					break;
				}
			}

			// Add new ID
			if (exists == false) {
				SheetInfo sheetInfo = new SheetInfo();
				sheetInfo.ID = matchedID;
				sheetInfo.title = matchedTitle;
				sheetList.Add(sheetInfo);
			}
		}
		return sheetList;
	}
	// END: GET SPREADSHEET IDs


	// SECTION 2: FETCHING WEBPAGE OR PROXY PAGE
	private static string GetWebpage(string url) {
		WWW client = new WWW(url);
		
		// Spins on isDone, so the caller does not return until the request finishes.
		while(!client.isDone) 
		{
			//wait till done
		}
		
		if (client.error == null) {
			return client.text; 
		}else {
			//if direct fetching didn't work, try via proxy
			Debug.LogWarning("Error grabbing gDocs data:" + client.error);

			Debug.LogWarning("Trying again via proxy. Switch to standalone target to prevent this!");
			WWWForm form = new WWWForm();
			form.AddField("page", url);
			
			// The proxy request is awaited the same way, and its body is returned unchanged.
			WWW proxy = new WWW(urlRequestProxy ,form);
			
			while(!proxy.isDone) {
				//wait till done
			}
			
			if (proxy.error == null) {
				return proxy.text;
			}else {
				Debug.LogError(proxy.error);
				return string.Empty;
			}
		}
	}

	// END: GET WEBPAGE, PROXY ETC
	private static string CleanData(string data) {
		// Cuts everything from the first run of three newlines followed by [ onward, treating it
		// as a footer after the CSV rows.
		int footerIndex = data.IndexOf("\n\n\n[");
		if (footerIndex != -1) {
			data = data.Substring(0, footerIndex);
		}

		string[] pattern = new string[4];
		string[] replacements = new string[4];

		int pos = 0;
		int rep = 0;

		// Removes a space plus a bracketed number that trails a cell value and keeps the character
		// after it. For example, 12 [3],4 becomes 12,4 and "ab [7]" becomes "ab".
		pattern[pos++] = " \\[[0-9]+\\],";
		replacements[rep++] = ",";

		pattern[pos++] = " \\[[0-9]+\\]\"";
		replacements[rep++] = "\"";

		// The same removal for a marker at the end of a line, keeping the captured line break
		// through $1. The next pattern drops a marker at the very end of the text.
		pattern[pos++] = " \\[[0-9]+\\]([\\n\\r$]+)";
		replacements[rep++] = "$1";

		pattern[pos++] = " \\[[0-9]+\\]\\Z";
		replacements[rep++] = string.Empty;

		data = PregReplace(data, pattern, replacements);
		return data;
	}

	private static string PregReplace(string input, string[] pattern, string[] replacements) {
		// Pattern i is replaced by replacement i, in array order, each applied to the output of
		// the previous one.
		if (replacements.Length != pattern.Length) {
			throw new System.ArgumentException("Replacement and Pattern Arrays must be balanced");
		}

		for (var i = 0; i < pattern.Length; i++) {
			input = Regex.Replace(input, pattern[i], replacements[i]);
		}
		return input;
	}

	private static bool ParseData(string data, string title, BalanceSettings newBalance) {
		string[] lines = data.Split('\n');
		int i = 0;
		// Each section parser takes the index by ref and leaves it past the rows it consumed. Rows
		// not recognized, blank ones included, advance by one.
		while( i<lines.Length ) {
			string[] split = lines[i].Split (',');
			// Dino must be the whole first cell, while the other section names only need to be a
			// prefix of it.
			if (split[0] == "Dino") {				
				ParseDinos( lines, ref i, newBalance );
			} else if(split[0].StartsWith("WeaponSettings")) {
				ParseWeaponSettings( lines, ref i, newBalance );
			} else if(split[0].StartsWith("WeaponCosts")) {
				ParseWeaponCosts( lines, ref i, newBalance );
			} else if(split[0].StartsWith("Upgrades")) {
				ParseUpgrades( lines, ref i, newBalance );
			} else if(split[0].StartsWith("Specials")) {
				ParseSpecials( lines, ref i, newBalance );
			} else if(split[0].StartsWith("Unlock")) {
				ParseUnlockLevels( lines, ref i, newBalance);
			} else {
				i++;
			}
		}
		// Always reports true; bad cells surface as exceptions from number parsing instead.
		return true;
	}

	private static void ParseDinos(string[] lines, ref int index, BalanceSettings newBalance ) {
		Debug.Log ("Parsing Dinos!");
		
		// skip header, go to first data line
		index++;

		// parse dino database
		newBalance._dinoSettings.Clear();
		// The 15 default entries are replaced by one entry per row in row order. List position,
		// not the _dino column, therefore decides which entry a dino index reads.
		string[] split = SplitLine(lines[index]);
		// Stops at the first row whose first cell is empty, which includes a blank line, or when
		// the lines run out.
		while(split[0] != string.Empty) {
			DinoSettings dinoSetting = new DinoSettings();
			newBalance._dinoSettings.Add( dinoSetting );
			ParseDino( split, dinoSetting );
			index++;
			if (index >= lines.Length) break;
			split = SplitLine(lines[index]);
		}
	}

	// helper to remove " from string
	private static string ClearString( string val ) {
		// Removes every double quote, so "12" parses as 12.
		return val.Replace("\"", string.Empty);
	}

	private static float GetFloat( string val ) {
		// With the invariant culture, a dot is always the decimal separator; SplitLine converts
		// quoted decimal commas to dots beforehand.
		return float.Parse(ClearString(val), CultureInfo.InvariantCulture);
	}

	private static int GetInt( string val ) {
		return int.Parse(ClearString(val));
	}

	private static void ParseDino(string[] entries, DinoSettings dino) {
		// Column positions come from DinoParameter values, so moving a spreadsheet column needs
		// the same change there.
		dino._dino = GetInt( entries[(int)DinoParameter.DINO] );
		Debug.Log ("Parsing Dino" + dino._dino);
		dino._lifepoints = GetFloat( entries[(int)DinoParameter.LIFEPOINTS] );
		dino._damage = GetFloat( entries[(int)DinoParameter.DAMAGE] );
		dino._runspeed = GetFloat( entries[(int)DinoParameter.RUNSPEED] );
		dino._money = GetFloat( entries[(int)DinoParameter.MONEY] );
		dino._crystal = GetFloat( entries[(int)DinoParameter.CRYSTAL] );
		dino._attackSpeed = GetFloat( entries[(int)DinoParameter.ATTACK_SPEED] );
		dino._size = GetFloat( entries[(int)DinoParameter.SIZE] );
		dino._type = GetInt( entries[(int)DinoParameter.TYPE] );
		dino._colr = GetFloat( entries[(int)DinoParameter.COLOR_R] );
		dino._colg = GetFloat( entries[(int)DinoParameter.COLOR_G] );
		dino._colb = GetFloat( entries[(int)DinoParameter.COLOR_B] );
		dino._behaviour = GetFloat( entries[(int)DinoParameter.BEHAVIOUR] );
	}

	private static void ParseWeaponSettings(string[] lines, ref int index, BalanceSettings newBalance) {
		Debug.Log ("Parsing ParseWeaponSettings!");
		
		// skip header, go to first data line
		index++;
		string[] split = SplitLine(lines[index]);
		// Fills the 12 WeaponSetting objects created by the Upgrades constructor, one row each in
		// order. Cell 0 is ignored, and cells 1 to 10 hold constant/variable pairs. The loop ends
		// early if the text runs out.
		for( int i=0; i<12; i++ ) {
			WeaponSetting setting = newBalance._upgrades._weaponSettings[i];
			setting._firerate._constant = GetFloat( split[1] );
			setting._firerate._variable = GetFloat( split[2] );
			setting._critical._constant = GetFloat( split[3] );
			setting._critical._variable = GetFloat( split[4] );
			setting._knockback._constant =  GetFloat( split[5] );
			setting._knockback._variable = GetFloat( split[6] );
			setting._impact._constant = GetFloat( split[7] );
			setting._impact._variable = GetFloat( split[8] );
			setting._arrows._constant = GetFloat( split[9] );
			setting._arrows._variable = GetFloat( split[10] );
			index++;
			if (index >= lines.Length) break;
			split = SplitLine(lines[index]);
		}
	}
	
	private static void ParseWeaponCosts(string[] lines, ref int index, BalanceSettings newBalance) {
		Debug.Log ("Parsing ParseWeaponCosts!");
		// skip header, go to first data line
		index++;

		// The row order is fixed: arrows, stone, oil, machine gun. Four rows must follow the
		// header, otherwise indexing past the end of lines throws.
		ParseWeaponCost( lines[index], newBalance._upgrades._costs[(int)UpgradableType.ARROWS] );
		ParseWeaponCost( lines[index+1], newBalance._upgrades._costs[(int)UpgradableType.STONE] );
		ParseWeaponCost( lines[index+2], newBalance._upgrades._costs[(int)UpgradableType.OIL] );
		ParseWeaponCost( lines[index+3], newBalance._upgrades._costs[(int)UpgradableType.MACHINEGUN] );
		index+=4; // we read 4 lines
	}

	private static void ParseWeaponCost( string line, CostValue cost ) {
		string[] split = SplitLine(line);
		// no need to skip first value = cost type (string)
		cost._coinsConstant = GetFloat( split[1] );
		cost._coinsVariable = GetFloat( split[2] );
		cost._gasConstant = GetFloat( split[3] );
		cost._gasVariable = GetFloat( split[4] );
	}

	private static void ParseUpgrades(string[] lines, ref int index, BalanceSettings newBalance) {
		Debug.Log ("Parsing ParseUpgrades!");
		// skip header, go to first data line
		index++;

		// The row order is fixed: armor, auto defence, energy. Each row sets both the upgrade
		// value and its cost entry.
		ParseUpgrade( lines[index], newBalance._upgrades._bunkerArmor, newBalance._upgrades._costs[(int)UpgradableType.ARMOR] );
		ParseUpgrade( lines[index+1], newBalance._upgrades._bunkerAutoDefence, newBalance._upgrades._costs[(int)UpgradableType.AUTO_DEFENCE] );
		ParseUpgrade( lines[index+2], newBalance._upgrades._bunkerEnergy, newBalance._upgrades._costs[(int)UpgradableType.ENERGY] );
		index+=3; // we read 3 lines
	}

	private static void ParseUpgrade( string line, UpgradeBaseValue val, CostValue cost ) {
		string[] split = SplitLine(line);
		// no need to skip first value = cost type (string)
		val._constant = GetFloat( split[1] );
		val._variable = GetFloat( split[2] );
		cost._coinsConstant = GetFloat( split[3] );
		cost._coinsVariable = GetFloat( split[4] );
		cost._gasConstant = GetFloat( split[5] );
		cost._gasVariable = GetFloat( split[6] );
	}

	private static void ParseSpecials(string[] lines, ref int index, BalanceSettings newBalance) {
		Debug.Log ("Parsing ParseSpecials!");
		// skip header, go to first data line
		index++;

		// Six rows in this order: grenade, poison gas, tazer, artillery, poison storm, lightning.
		ParseSpecial( lines[index], newBalance._upgrades._grenade, newBalance._upgrades._costs[(int)UpgradableType.GRENADE] );
		ParseSpecial( lines[index+1], newBalance._upgrades._poisonGas, newBalance._upgrades._costs[(int)UpgradableType.POISON_GAS] );
		ParseSpecial( lines[index+2], newBalance._upgrades._tazer, newBalance._upgrades._costs[(int)UpgradableType.TAZER] );
		ParseSpecial( lines[index+3], newBalance._upgrades._artillery, newBalance._upgrades._costs[(int)UpgradableType.ARTILLERY] );
		ParseSpecial( lines[index+4], newBalance._upgrades._poisonStorm, newBalance._upgrades._costs[(int)UpgradableType.POISON_STORM] );
		ParseSpecial( lines[index+5], newBalance._upgrades._lightning, newBalance._upgrades._costs[(int)UpgradableType.LIGHTNING] );
		index+=6; // we read 6 lines
	}
	
	private static void ParseUnlockLevels(string[] lines, ref int index, BalanceSettings newBalance) {
		Debug.Log ("Parsing Unlock Levels");
		// skip header, go to first data line
		index++;
		// Sixteen rows in a fixed order, each read from cell 1 only. The order mixes cost entries
		// with three weapon settings, and energy comes last.
		newBalance._upgrades._costs[(int)UpgradableType.ARMOR]._unlockLevel = GetInt( SplitLine(lines[index])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.AUTO_DEFENCE]._unlockLevel = GetInt( SplitLine(lines[index+1])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.ARROWS]._unlockLevel = GetInt( SplitLine(lines[index+2])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.STONE]._unlockLevel = GetInt( SplitLine(lines[index+3])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.MACHINEGUN]._unlockLevel = GetInt( SplitLine(lines[index+4])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.OIL]._unlockLevel = GetInt( SplitLine(lines[index+5])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.GRENADE]._unlockLevel = GetInt( SplitLine(lines[index+6])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.ARTILLERY]._unlockLevel = GetInt( SplitLine(lines[index+7])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.POISON_GAS]._unlockLevel = GetInt( SplitLine(lines[index+8])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.POISON_STORM]._unlockLevel = GetInt( SplitLine(lines[index+9])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.TAZER]._unlockLevel = GetInt( SplitLine(lines[index+10])[1] );
		newBalance._upgrades._costs[(int)UpgradableType.LIGHTNING]._unlockLevel = GetInt( SplitLine(lines[index+11])[1] );
		newBalance._upgrades._weaponSettings[(int)WeaponType.MACHINEGUN]._unlockLevel = GetInt(SplitLine(lines[index+12])[1]);
		newBalance._upgrades._weaponSettings[(int)WeaponType.STONE]._unlockLevel = GetInt(SplitLine(lines[index+13])[1]);
		newBalance._upgrades._weaponSettings[(int)WeaponType.OIL]._unlockLevel = GetInt(SplitLine(lines[index+14])[1]);
		newBalance._upgrades._costs[(int)UpgradableType.ENERGY]._unlockLevel = GetInt(SplitLine(lines[index+15])[1]);
		index+=16; // we read 16 lines
	}
	
	private static void ParseSpecial( string line, SpecialSetting special, CostValue cost ) {
		string[] split = SplitLine(line);
		// Cells 1 to 10 hold five constant/variable pairs: energy cost, area, damage, speed
		// modifier and duration. Cells 11 to 14 hold the coin and gas cost pairs.
		special._energyCost._constant = GetFloat( split[1] );
		special._energyCost._variable = GetFloat( split[2] );
		special._area._constant = GetFloat( split[3] );
		special._area._variable = GetFloat( split[4] );
		special._damage._constant = GetFloat( split[5] );
		special._damage._variable = GetFloat( split[6] );
		special._speedModifier._constant = GetFloat( split[7] );
		special._speedModifier._variable = GetFloat( split[8] );
		special._duration._constant = GetFloat( split[9] );
		special._duration._variable = GetFloat( split[10] );
		cost._coinsConstant = GetFloat( split[11] );
		cost._coinsVariable = GetFloat( split[12] );
		cost._gasConstant = GetFloat( split[13] );
		cost._gasVariable = GetFloat( split[14] );
	}

	private static string[] SplitLine(string line) {
		// Turns a comma inside a quoted number into a dot before splitting. In "1,5" the comma is
		// followed by 5 and a quote, so the cell becomes 1.5 once quotes are stripped. A separator
		// before a quoted cell is left alone, because a quote rather than a digit follows it.
		line = Regex.Replace(line, "(?!=\"[^,][0-9]*),(?=[0-9]*[^,]\")" , ".");
		line = line.Replace("\"", string.Empty);
		return line.Split(',');
	}
}
