/*
 * Shows the story text for the player's current level as an overlay, then removes itself once the
 * text is dismissed or when there is none. Start picks the text. Update destroys the object
 * whenever no text was set. Every removal goes through OnSelfDestroy, which first plays any unlock
 * effect registered through RegisterPlayUnlockEffect.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuStoryManager : MonoBehaviour {

	public SpriteText _storyTextObject;
	
	public UpgradeSettingsBehaviour _upgradeSetBeh;
	
	private UpgradePropertyBehaviour _upgradePropBeh;
	
	private FullScreenAdBehaviour _fullScreenAd;
	
	private string _storytext = string.Empty;
	
	public void Awake () {
		GameObject fsadMgr = GameObject.Find("FullScreenAdManager");
		if (fsadMgr) {
			_fullScreenAd = fsadMgr.GetComponent<FullScreenAdBehaviour>();
		}
	}
	
	void Start() {
		
		// Returning from the shop clears the flag and leaves _storytext empty, so Update removes
		// the overlay on the next frame and no ad gets a chance.
		if (SceneChangeParameters._parameters.ContainsKey("COMING_FROM_SHOP")) {
			SceneChangeParameters._parameters.Remove("COMING_FROM_SHOP");
			return;
		}
		
		var levelSettings = GoogleLevelManager.GetLevelSettings()._levelSettings;
		int curLevel = _upgradeSetBeh.GetPlayerSlotSettings()._level;
		
		// A level index at or past the list size has no story. For example, level 5 with 5 entries
		// gives the ad its chance and closes the overlay.
		if (levelSettings.Count <= curLevel) {
			if (_fullScreenAd!=null) _fullScreenAd.OnChanceShowAd(curLevel);
			OnSelfDestroy();
			return;
		} else {
			_storytext = GetStoryText(levelSettings, curLevel);
			
			if (_storytext == null || _storytext.Length <= 0) {
				if (_fullScreenAd!=null) _fullScreenAd.OnChanceShowAd(curLevel);
				OnSelfDestroy();
				return;
			}
			_storyTextObject.Text = Language.Get(_storytext);
		}
		
	}
	
	/// <summary>
	/// Searches by each entry's _level, not by list position, and returns an empty string when no
	/// entry matches.
	/// </summary>
	protected string GetStoryText(List<OneLevelSetting> levelSettings, int levelindex) {
		foreach (OneLevelSetting ols in levelSettings) {
			if (ols._level == levelindex) {
				return ols._storytext;
			}
		}
		return string.Empty;
	}

	public void RegisterPlayUnlockEffect(UpgradePropertyBehaviour upProp) {
		_upgradePropBeh = upProp;
	}
	
	// Update is called once per frame
	void Update () {	
		if (_storytext == null || _storytext.Length <= 0) {
			OnSelfDestroy();
		}
	}
	
	public void OnClickBackground() {
		OnSelfDestroy();
	}
	
	private void OnSelfDestroy() {
		if (_upgradePropBeh != null) {
			_upgradePropBeh.PlayUnlockEffect();
		}
		Destroy(gameObject);
	}
}
