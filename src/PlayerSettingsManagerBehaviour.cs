/*
 * Keeps three player save slots, caching each one on first access and storing it as JSON in
 * PlayerPrefs under "slot" plus its index. GetSlot loads or creates a slot, while SaveSlot and
 * DeleteSlot write or remove it. The server methods upload a slot's JSON, or download one into the
 * cache and persist it through SaveSlot. OnGUI draws debug panels, gated by
 * GardaDexDebugSettings._isDebug, that call these same methods and flip PlayerPrefs flags. Awake
 * can load balance settings once per run.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using LitJson;
using System;

public class PlayerSettingsManagerBehaviour : MonoBehaviour {
	
	/// <summary>
	/// Selects which debug panel OnGUI draws: the scaled save-slot panel when true, or the unlock
	/// panel from OnDebugGUI when false.
	/// </summary>
	public bool _showDeleteSavegames = false;
	public bool _loadBalanceSettingsOnAwake = false;
	
	private bool _showDebugGUI = false;
	
	/// <summary>
	/// Static, so the balance file is loaded at most once per run, even when several instances with
	/// _loadBalanceSettingsOnAwake wake up across scenes.
	/// </summary>
	private static bool _balanceLoaded = false;
	
	/// <summary>
	/// Holds the server backup name and password typed into the debug panel. They are kept between
	/// GUI passes because GUI.TextField returns the edited value on every pass.
	/// </summary>
	private string _slotSettingsText = string.Empty;
	private string _slotSettingsPassword = string.Empty;
	
	public void Awake () {
		if (_loadBalanceSettingsOnAwake && !_balanceLoaded) {
			_balanceLoaded = true;
			BalanceManager.LoadSettingsFromFile();
		}
	}
	
	/// <summary>
	/// Per-slot cache. A null entry means the slot has not been read from PlayerPrefs yet.
	/// </summary>
	private PlayerSlotSettings[] _slots = new PlayerSlotSettings[3];
	
	/// <summary>
	/// Returns the cached slot, filling it on the first call. If a key such as "slot1" exists, the
	/// slot comes from its JSON; otherwise it is a new slot whose _slotNr is the index. Unparseable
	/// JSON is logged and replaced by a new slot in memory, and the stored string stays until the
	/// next SaveSlot.
	/// </summary>
	public PlayerSlotSettings GetSlot(int slot) {
		
		if (slot < 0 || slot >= _slots.Length) {
			LoggerManager.Error("Invalid slot: "+slot);
		}
		
		if (_slots[slot] == null) {
			if (PlayerPrefs.HasKey("slot"+slot)) {
				try {
					string jSlots = PlayerPrefs.GetString("slot"+slot);
					_slots[slot] = JsonMapper.ToObject<PlayerSlotSettings>(jSlots);
				} catch (JsonException e) {
					LoggerManager.Info("could not parse jason: "+e.Message);
					_slots[slot] =  new PlayerSlotSettings();
					_slots[slot]._slotNr = slot;
				}
			} else {
				_slots[slot] =  new PlayerSlotSettings();
				_slots[slot]._slotNr = slot;
			}
		}
		return _slots[slot];
	}
	
	/// <summary>
	/// Writes only cached slots, so a slot that was never read or loaded keeps its stored JSON
	/// unchanged.
	/// </summary>
	public void SaveSlot(int slot) {
		if (slot < 0 || slot >= _slots.Length) {
			LoggerManager.Error("Invalid slot: "+slot);
		}
		if (_slots[slot]!=null) {
		    string jSlots = JsonMapper.ToJson(_slots[slot]);
			PlayerPrefs.SetString("slot"+slot, jSlots);
		}
	}
	
	public void SaveAllSlots() {
	    for (int i=0;i<_slots.Length;i++) {
			SaveSlot(i);
		}
	}
	
	/// <summary>
	/// Replaces the cached slot with a fresh one and removes its PlayerPrefs key, so a later
	/// GetSlot cannot reload the old data.
	/// </summary>
	public void DeleteSlot(int slot) {
		if (slot < 0 || slot >= _slots.Length) {
			LoggerManager.Error("Invalid slot: "+slot);
		}
		_slots[slot] = new PlayerSlotSettings();
		_slots[slot]._slotNr = slot;
		PlayerPrefs.DeleteKey("slot"+slot);
	}
	
	public void DeleteAllSlots() {
	    for (int i=0;i<_slots.Length;i++) {
			DeleteSlot(i);
		}
	}
	
	/// <summary>
	/// Hashes the input's bytes in the given encoding with MD5. It returns the 16-byte digest as 32
	/// uppercase hex characters, because BitConverter emits pairs like "0A-1F" and the dashes are
	/// removed.
	/// </summary>
	public static string CalculateMD5(string Input, Encoding UseEncoding) {
      // Create new instance of MD5CryptoServiceProvider
      MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
      // Convert input string to byte array and compute hash
      byte[] bytes = UseEncoding.GetBytes(Input);
      bytes = md5.ComputeHash(bytes);
      // Convert the byte array to a hexadecimal string
      return BitConverter.ToString(bytes).Replace("-", string.Empty);
    } 
 
    /// <summary> 
    /// Computes an MD5 hash for the input string using default encoding 
    /// </summary> 
    /// <param name="Input">input string for hashing</param> 
    /// <returns>32-character hashed string</returns> 
    public static string CalculateMD5(string Input) {
        // Encoding.Default depends on the platform, so non-ASCII input can produce different bytes
        // and hashes on different systems.
        return CalculateMD5(Input, Encoding.Default);
    } 
	
	/// <summary>
	/// Uploads the slot's JSON under slotName. The password goes as a POST field; the name, JSON
	/// and a lowercase MD5 of name, password and a fixed suffix go in the query. A reply starting
	/// with ERROR is reported as a name already in use, any other reply as success, and a transport
	/// error as a retry message.
	/// </summary>
	public void SaveSlotToInternet(int slot, string slotName, string password) {
		EtceteraAndroid.showProgressDialog("Saving to server", "");
		string url = "https://savegames.example/dinodefender/getDinoDefenderSlot.php?";
		url = url + "name=" + WWW.EscapeURL(slotName) + "&action=save";
		WWWForm form = new WWWForm();
		form.AddField("pass", password);

		// Uses GetSlot instead of _slots, so an unloaded slot is read from PlayerPrefs before it
		// is serialized.
		string jSlots = JsonMapper.ToJson(GetSlot(slot));
		url = url + "&json=" + WWW.EscapeURL(jSlots);
		
		string hash = "YOUR_SLOT_HASH_SECRET";
		url = url + "&hash=" + CalculateMD5(slotName+password+hash).ToLower();
		
		LoggerManager.Info("SaveSlotToInternet: "+slotName);
		
		WWW request=new WWW(url, form);
		// Spins until the request finishes, so the progress dialog stays up and the method returns
		// only with a complete reply.
		while(!request.isDone)
		   {}
		EtceteraAndroid.hideProgressDialog();
		Debug.Log("Request answer: "+request.text);
		if (request.error == null) {
			if (request.text.StartsWith("ERROR")) {
				EtceteraAndroid.showAlert(Language.Get("Error doing backup"), Language.Get("This slot name is already in use, please use another one"), Language.Get("Continue"));
			} else {
				EtceteraAndroid.showAlert(Language.Get("Backup Finished"), Language.Get("Backup to server finished, remember your id and pass. 3 restores possible."), Language.Get("Continue"));
			}
		} else {
			EtceteraAndroid.showAlert(Language.Get("Error"), Language.Get("Slot could not be backuped to server, please try again later."), Language.Get("Continue"));
		}
	}
	
		/// <summary>
		/// Downloads a backup by name and password and, if restores remain, replaces the cached
		/// slot and persists it. Parse and deserialization errors are caught and shown as a generic
		/// load error. A transport error is logged and shown with its message.
		/// </summary>
		public void LoadSlotFromInternet(int slot, string slotName, string password) {
		EtceteraAndroid.showProgressDialog("Loading from server", "");
		string url = "https://savegames.example/dinodefender/getDinoDefenderSlot.php?";
		url = url + "name=" + WWW.EscapeURL(slotName) + "&action=select";
		WWWForm form = new WWWForm();
		form.AddField("pass", password);
		
		Debug.Log("LoadSlotFromInternet: "+slotName);
		WWW request=new WWW(url, form);
		
		while(!request.isDone)
		   {}
	    EtceteraAndroid.hideProgressDialog();
		
		if (request.error == null) {
			string loadstring = request.text;
			Debug.Log(loadstring);
			if (loadstring.StartsWith("ERROR")) {
				EtceteraAndroid.showAlert(Language.Get("Error"), Language.Get("Slot could not be restored. Max numbers of restores reached."), Language.Get("Continue"));
			} else {
				try {
					// A reply without the '#' prefix is treated as having 2 restores left.
					int restoresLeft = 2;
					// An optional prefix carries a single digit of remaining restores. For a reply
					// "#3" plus data, restoresLeft is 3, the data starts at index 2, and the
					// success alert reports 3-1 = 2 left. A "#0" prefix reaches the refusal branch
					// instead.
					if (loadstring.StartsWith("#")) {
						string restoreStr = loadstring.Substring(1,1);
						restoresLeft = Int32.Parse(restoreStr);
						loadstring = loadstring.Substring(2);
					}
					// The body arrives URL-escaped and must be unescaped before JSON parsing.
					loadstring = WWW.UnEscapeURL(loadstring);
					if (restoresLeft > 0) {
						PlayerSlotSettings loadedSlot = JsonMapper.ToObject<PlayerSlotSettings>(loadstring);
						_slots[slot] = loadedSlot;
						// Persists the restored slot at once, so it is stored even if no
						// SaveAllSlots follows.
						SaveSlot(slot);
						EtceteraAndroid.showAlert(Language.Get("Succes"), string.Format(Language.Get("Success loading slot: {0}{1} restores left"), slot, restoresLeft-1), Language.Get("Continue"));
					} else {
						EtceteraAndroid.showAlert(Language.Get("Failure"), Language.Get("This backup file was already used 3 times. No more restoring possible"), Language.Get("Continue"));
					}
				} catch (Exception e) {
					LoggerManager.Error("Error loading slot: "+slotName+"/"+e.Message);
					EtceteraAndroid.showAlert("Error", "Error loading slot: "+slotName, "Continue");
				}
			}
		} else {
			LoggerManager.Error("Error in LoadSlotFromInternet: "+request.error);
			EtceteraAndroid.showAlert("Error", "Error loading slot "+request.error, "Continue");
		}
	}
	
    /// <summary>
    /// Runs on every GUI pass. It draws the unlock panel when _showDeleteSavegames is false, and
    /// the save-slot panel when it is true and the debug flag is set.
    /// </summary>
    public void OnGUI() {
		
		if (!_showDeleteSavegames) {
			OnDebugGUI();
		}
		
		if (!GardaDexDebugSettings._isDebug || !_showDeleteSavegames) return;
		
        Matrix4x4 svdMatrix = GUI.matrix;
        // Lays the panel out in a 480x320 virtual space scaled to the real screen. On a 960x640
        // screen both factors are 2, so a 150x30 button draws at 300x60.
        Matrix4x4 scaleMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width/480.0f, Screen.height/320.0f, 1.0f));
        GUI.matrix = scaleMatrix;
		
		if (_showDebugGUI == false) {
			if (GUI.Button(new Rect(0, 100, 150, 30), "Show Debug Menu")) {
				_showDebugGUI = true;
			}
		} else {
	        if (GUI.Button(new Rect(0, 0, 150, 30), "Close")) {
				_showDebugGUI = false;
			}
			if (GUI.Button(new Rect(0, 40, 200, 30), "Load Balance fromGDoc")) {
				BalanceManager.LoadGoogleDocs(false);
			}
			if (GUI.Button(new Rect(0, 70, 200, 30), "Load Levels fromGDoc")) {
				GoogleLevelManager.LoadGoogleDocs(false);
			}
			
	        if (GUI.Button(new Rect(0, 100, 150, 30), "Delete Slot1")) {
				DeleteSlot(0);
			}
			if (GUI.Button(new Rect(0, 130, 150, 30), "Delete Slot2")) {
				DeleteSlot(1);
			}
			if (GUI.Button(new Rect(0, 160, 150, 30), "Delete Slot3")) {
				DeleteSlot(2);
			}
			if (GUI.Button(new Rect(200, 110, 180, 30), "Reset Bought Something")) {
				PlayerPrefs.SetInt("PURCHASE_DONE", 0);
			}
			
			GUI.Label(new Rect(0, 200, 100, 30), "SlotName");
			_slotSettingsText = GUI.TextField(new Rect(100, 200, 200, 30), _slotSettingsText);
			GUI.Label(new Rect(0, 230, 100, 30), "SlotPass");
			_slotSettingsPassword = GUI.TextField(new Rect(100, 230, 200, 30), _slotSettingsPassword);
			
			// Server load and save use the name and password from the two text fields above, and
			// each button targets slot index 0, 1 or 2.
			if (GUI.Button(new Rect(0, 260, 100, 30), "LoadFrSrv Sl1")) {
				LoadSlotFromInternet(0, _slotSettingsText, _slotSettingsPassword);
			}
			if (GUI.Button(new Rect(100, 260, 100, 30), "LoadFrSrv Sl2")) {
				LoadSlotFromInternet(1, _slotSettingsText, _slotSettingsPassword);
			}
			if (GUI.Button(new Rect(200, 260, 100, 30), "LoadFrSrv Sl3")) {
				LoadSlotFromInternet(2, _slotSettingsText, _slotSettingsPassword);
			}
			
			if (GUI.Button(new Rect(0, 290, 100, 30), "SaveToSrv Sl1")) {
				SaveSlotToInternet(0, _slotSettingsText, _slotSettingsPassword);
			}
			if (GUI.Button(new Rect(100, 290, 100, 30), "SaveToSrv Sl2")) {
				SaveSlotToInternet(1, _slotSettingsText, _slotSettingsPassword);
			}
			if (GUI.Button(new Rect(200, 290, 100, 30), "SaveToSrv Sl3")) {
				SaveSlotToInternet(2, _slotSettingsText, _slotSettingsPassword);
			}


			if (GUI.Button(new Rect(0, 350, 100, 30), "Slot0ToJson")) {
				string jSlots = JsonMapper.ToJson(GetSlot(0));
				Debug.Log(jSlots);
			}
			
			// Each toggle reads its PlayerPrefs flag, draws it and writes the result back on every
			// pass. Missing keys default to off for framerate and to on for fake payment and
			// auto-sync.
			bool showfr = PlayerPrefs.GetInt("SHOW_FRAMERATE", 0) == 1 ? true : false;
			showfr = GUI.Toggle(new Rect(300, 0, 200, 20), showfr, "Show Framerate");
			PlayerPrefs.SetInt("SHOW_FRAMERATE", showfr ? 1 : 0);
			
			bool usefake = PlayerPrefs.GetInt("USE_FAKE_PAYMENT", 1) == 1 ? true : false;
			usefake = GUI.Toggle(new Rect(300, 20, 200, 20), usefake, "Fake Payment");
			PlayerPrefs.SetInt("USE_FAKE_PAYMENT", usefake ? 1 : 0);
			
			bool autosync = PlayerPrefs.GetInt("SYNCHRONIZE_TO_GOOGLE_DOCS_ON_STARTUP", 1) == 1 ? true : false;
			autosync = GUI.Toggle(new Rect(300, 40, 200, 20), autosync, "AutoSync to GoogleDocs");
			PlayerPrefs.SetInt("SYNCHRONIZE_TO_GOOGLE_DOCS_ON_STARTUP", autosync ? 1 : 0);
		}
        // Restores the saved matrix so GUI code drawn after this panel is not scaled.
        GUI.matrix = svdMatrix;
    }
	
	/// <summary>
	/// Open state of the OnDebugGUI menu, separate from _showDebugGUI, which belongs to the
	/// save-slot panel.
	/// </summary>
	private bool showMenu = false;
	
	
	
	/// <summary>
	/// Called from OnGUI before the scale matrix is set, so this layout is not mapped to the
	/// 480x320 space. Rows are 25 units apart, and a second column sits 100 units to the right.
	/// </summary>
	public void OnDebugGUI() {
				
		if (!GardaDexDebugSettings._isDebug) return;
		
		int i = 0;
		float yoffset = 25;
		float ysize = 20;
		float xwidth = 100;
		if (showMenu == false) {
			if (GUI.Button(new Rect(10, yoffset*i, xwidth, ysize), "open")) {
				showMenu = true;
			}
		} else {
			if (GUI.Button(new Rect(10, yoffset*i, xwidth, ysize), "close")) {
				showMenu = false;
			}
			
			// These buttons only set DebugUnlocker flags. PlayerSlotSettings.IsWeaponEnabled
			// checks the flags for weapons 1 to 3.
			if (GUI.Button(new Rect(10, yoffset*(i+1), xwidth, ysize), "unlockWeapon1")) {
				DebugUnlocker._unlockWeapon1 = true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+2), xwidth, ysize), "unlockWeapon2")) {
				DebugUnlocker._unlockWeapon2 = true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+3), xwidth, ysize), "unlockWeapon3")) {
				DebugUnlocker._unlockWeapon3 = true;
			}
			
			if (GUI.Button(new Rect(10, yoffset*(i+4), xwidth, ysize), "unlockSpell1a")) {
				DebugUnlocker._unlockSpell1a = true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+5), xwidth, ysize), "unlockSpell2a")) {
				DebugUnlocker._unlockSpell2a = true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+6), xwidth, ysize), "unlockSpell3a")) {
				DebugUnlocker._unlockSpell3a = true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+7), xwidth, ysize), "unlockSpell1b")) {
				DebugUnlocker._unlockSpell1b =true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+8), xwidth, ysize), "unlockSpell2b")) {
				DebugUnlocker._unlockSpell2b = true;
			}
			if (GUI.Button(new Rect(10, yoffset*(i+9), xwidth, ysize), "unlockSpell3b")) {
				DebugUnlocker._unlockSpell3b = true;
			}
			
			// The second column also publishes WeaponUnlockedEvent with the weapon number, so
			// subscribers are notified at once.
			if (GUI.Button(new Rect(10+xwidth, yoffset*(i+1), xwidth, ysize), "unlockWeapon1 event")) {
				DebugUnlocker._unlockWeapon1 = true;
				EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(1);
			}
			if (GUI.Button(new Rect(10+xwidth, yoffset*(i+2), xwidth, ysize), "unlockWeapon2 event")) {
				DebugUnlocker._unlockWeapon2 = true;
				EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(2);
			}
			if (GUI.Button(new Rect(10+xwidth, yoffset*(i+3), xwidth, ysize), "unlockWeapon3 event")) {
				DebugUnlocker._unlockWeapon3 = true;
				EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(3);
			}
		}
	}
}
