/*
 * Drives the upgrade screen for one save slot. Awake reads the slot index from the scene
 * parameters, loads that slot's upgrade data and links each upgrade button to a description key.
 * Start binds every button to its upgradable property, announces weapons that have just unlocked
 * and removes the replay button on early levels. A button press goes to OnUpdateButtonPressed,
 * which keeps only one button selected and passes its property to the shared upgrade button.
 * OnDoRealUpgrade then spends coins and gas, raises the value, saves and refreshes the screen; the
 * other handlers leave for the menu, a level, the story or the shop.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeSettingsBehaviour : MonoBehaviour {

	/// <summary>
	/// Found in the scene during Awake; it supplies the slot and saves all slots after each
	/// purchase.
	/// </summary>
	private PlayerSettingsManagerBehaviour _settingsManager;
	private PlayerSlotSettings _playerSlotSettings;

	private UpgradeSettings _settings;

	public UpgradePropertyBehaviour _btFireRate;
	public UpgradePropertyBehaviour _btImpact;
	public UpgradePropertyBehaviour _btCriticalHit;
	public UpgradePropertyBehaviour _btKnockback;
	public UpgradePropertyBehaviour _btVehicleArmor;
	public UpgradePropertyBehaviour _btVehicleAutoDefence;
	public UpgradePropertyBehaviour _btSpecials;
	public UpgradePropertyBehaviour _btGrenade;
	public UpgradePropertyBehaviour _btArtillery;
	public UpgradePropertyBehaviour _btPoisonGas;
	public UpgradePropertyBehaviour _btPoisonStorm;
	public UpgradePropertyBehaviour _btTazer;
	public UpgradePropertyBehaviour _btLightning;

	public UpgradeButtonBehaviour _btUpgrade;
	public SpriteText _upgradeHeader;
	public SpriteText _ugpradeDescription;

	/// <summary>
	/// Every property button must be in this list, or OnUpdateButtonPressed cannot deselect it when
	/// another button is chosen.
	/// </summary>
	private List<UpgradePropertyBehaviour> _upgradeBts;
	/// <summary>
	/// Values are localisation keys passed to Language.Get, not text shown as is.
	/// </summary>
	private Dictionary<UpgradePropertyBehaviour, string> _upgradeTexts;

	public SpriteText _coins;
	public SpriteText _gas;
	public SpriteText _level;

	/// <summary>
	/// Set whenever a button is selected with a property, and told OnUpgraded after a purchase
	/// succeeds.
	/// </summary>
	private UpgradePropertyBehaviour _currentUpgradePropBeh;

	public FullScreenAdBehaviour _fullscreenAdBehaviour;
	public GameObject _lastLevelButton;
	
	// Use this for initialization
	public void Awake () {

		AdMobAndroid.destroyBanner();

		// Reset on load so the flag only holds after OnLastLevel sets it.
		LevelLoadHelper._playPreviousLevel = false;
		
		// Slot 0 is used when no parameter was passed; the parameter is a string, so a non-numeric
		// value makes int.Parse throw FormatException.
		int playerSlot = 0;
		
		if (SceneChangeParameters._parameters.ContainsKey("playerSlot"))
		{
			playerSlot = int.Parse((string) SceneChangeParameters._parameters["playerSlot"]);
		}
		
		this._settingsManager = (PlayerSettingsManagerBehaviour) GameObject.FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));
		
		if (this._settingsManager == null)
		{
			LoggerManager.Error("Need PlayerSettingsManagerBehaviour in Scene!");
		}

		this._playerSlotSettings = this._settingsManager.GetSlot(playerSlot);

		this._settings = this._playerSlotSettings._upgradeSettings;

		this._upgradeBts = new List<UpgradePropertyBehaviour>();
		this._upgradeBts.Add(this._btFireRate);
		this._upgradeBts.Add(this._btImpact);
		this._upgradeBts.Add(this._btCriticalHit);
		this._upgradeBts.Add(this._btKnockback);
		this._upgradeBts.Add(this._btVehicleArmor);
		this._upgradeBts.Add(this._btVehicleAutoDefence);
		this._upgradeBts.Add(this._btSpecials);
		this._upgradeBts.Add(this._btGrenade);
		this._upgradeBts.Add(this._btArtillery);
		this._upgradeBts.Add(this._btPoisonGas);
		this._upgradeBts.Add(this._btPoisonStorm);
		this._upgradeBts.Add(this._btTazer);
		this._upgradeBts.Add(this._btLightning);

		// Every button needs an entry, or selecting it throws KeyNotFoundException at the
		// description lookup.
		this._upgradeTexts = new Dictionary<UpgradePropertyBehaviour, string>();
		this._upgradeTexts[this._btFireRate] = "upgrade firerate text";
		this._upgradeTexts[this._btImpact] = "upgrade vigour text";
		this._upgradeTexts[this._btCriticalHit] = "upgrade critical text";
		this._upgradeTexts[this._btKnockback] = "upgrade knockback text";
		this._upgradeTexts[this._btVehicleArmor] = "upgrade vehicle armor text";
		this._upgradeTexts[this._btVehicleAutoDefence] = "upgrade vehicle autodefence text";
		this._upgradeTexts[this._btSpecials] = "upgrade specials text";
		this._upgradeTexts[this._btGrenade] = "upgrade grenade text";
		this._upgradeTexts[this._btArtillery] = "upgrade _btArtillery text";
		this._upgradeTexts[this._btPoisonGas] = "upgrade _btPoisonGas text";
		this._upgradeTexts[this._btPoisonStorm] = "upgrade _btPoisonStorm text";
		this._upgradeTexts[this._btTazer] = "upgrade _btTazer text";
		this._upgradeTexts[this._btLightning] = "upgrade _btLightning text";
				
		// Left empty until a button is selected.
		this._upgradeHeader.Text = string.Empty;
		this._ugpradeDescription.Text = string.Empty;

		this._level.Text = string.Empty+this._playerSlotSettings._level;
	}

	public int GetCurLevel()
	{
		return this._playerSlotSettings._level;
	}

	/// <summary>
	/// Refreshes only the currency labels, the same two assignments that end SetupButtons.
	/// </summary>
	public void UpdateCoinCrystalSprites()
	{
		this._coins.Text = this._playerSlotSettings._coins.ToString();
		this._gas.Text = this._playerSlotSettings._gas.ToString();
	}

	/// <summary>
	/// Runs after Awake, so the slot and upgrade settings are already loaded; passing null starts
	/// with no property selected.
	/// </summary>
	public void Start () {
		this.SetupButtons();
		this.SetupStandardPrizes();
		this._btUpgrade.SetUpgradeProperty(null);
		
		// Weapons 1 to 3 are checked against the current level, and each one that has just
		// unlocked publishes its number, so several events can fire at once.
		int curlvl = this.GetCurLevel();
		if(BalanceManager.GetBalanceSettings()._upgrades.IsWeaponNewlyUnlocked(1,curlvl))
		{
			EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(1);
		}
		if(BalanceManager.GetBalanceSettings()._upgrades.IsWeaponNewlyUnlocked(2,curlvl))
		{
			EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(2);
		}
		if(BalanceManager.GetBalanceSettings()._upgrades.IsWeaponNewlyUnlocked(3,curlvl))
		{
			EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(3);
		}

		// At level 1 or lower there is no earlier level to replay, so the button is destroyed.
		if(curlvl <= 1)
		{
			Destroy(this._lastLevelButton);
		}
	}
	
	public void Update () {
		// On Android, Unity reports the hardware back key as Escape.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			this.OnBack();
		}
	}

	public void OnBack()
	{
		LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");
		Application.LoadLevel("MainMenuScene");
	}

	public void OnDarkOverlayClicked()
	{
		EventAggregator.GetEvent<CloseOverlayEvent>().Publish(0);
	}

	public void OnContinue()
	{
		LevelLoadHelper._playPreviousLevel = false;
		LoggerManager.Info("Level" + this._playerSlotSettings._level);
		// A slot at level 0 goes to the story scene first, and any higher level goes straight to
		// gameplay.
		if(this._playerSlotSettings._level >= 1)
		{
			LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");
			Application.LoadLevel("testscene");
		}
		else
		{
			LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");
			Application.LoadLevel("StoryScene");
		}

		// Application.LoadLevel finishes at the end of the frame, so this call still runs.
		this._fullscreenAdBehaviour.DisableAdmob();
	}

	public void OnLastLevel()
	{
		// Only a level above 1 sets the flag; for example level 3 sets true, while level 1 leaves
		// it false and the gameplay scene loads the same way.
		if(this._playerSlotSettings._level > 1)
		{
			LevelLoadHelper._playPreviousLevel = true;
		}
		else
		{
			LevelLoadHelper._playPreviousLevel = false;
		}
		LoggerManager.Info("Level" + this._playerSlotSettings._level);
		
		LoadingIndicatorHelper.ShowIndicator(string.Empty, "Loading...");
		Application.LoadLevel("testscene");
	}

	private void SetupStandardPrizes()
	{
	}

	/// <summary>
	/// Called again after every purchase attempt so each button shows its property's current state;
	/// the currency labels are refreshed at the end.
	/// </summary>
	public void SetupButtons()
	{
		this._btFireRate.SetupButton(this._settings.GetProperty(UpgradableType.WEAPON_FIRERATE), this._playerSlotSettings);
		this._btImpact.SetupButton(this._settings.GetProperty(UpgradableType.WEAPON_IMPACT), this._playerSlotSettings);
		this._btCriticalHit.SetupButton(this._settings.GetProperty(UpgradableType.WEAPON_CRITICAL_HIT), this._playerSlotSettings);
		this._btKnockback.SetupButton(this._settings.GetProperty(UpgradableType.WEAPON_KNOCKBACK), this._playerSlotSettings);
		this._btVehicleArmor.SetupButton(this._settings.GetProperty(UpgradableType.BUNKER_ARMOR), this._playerSlotSettings);
		this._btVehicleAutoDefence.SetupButton(this._settings.GetProperty(UpgradableType.BUNKER_AUTODEFENCE), this._playerSlotSettings);
		this._btSpecials.SetupButton(this._settings.GetProperty(UpgradableType.BUNKER_ENERGY), this._playerSlotSettings);
		this._btGrenade.SetupButton(this._settings.GetProperty(UpgradableType.SPECIALS_GRENADE), this._playerSlotSettings);
		this._btArtillery.SetupButton(this._settings.GetProperty(UpgradableType.SPECIALS_ARTILLERY), this._playerSlotSettings);
		this._btPoisonGas.SetupButton(this._settings.GetProperty(UpgradableType.SPECIALS_POISON_GAS), this._playerSlotSettings);
		this._btPoisonStorm.SetupButton(this._settings.GetProperty(UpgradableType.SPECIALS_POISON_STORM), this._playerSlotSettings);
		this._btTazer.SetupButton(this._settings.GetProperty(UpgradableType.SPECIALS_TAZER), this._playerSlotSettings);
		this._btLightning.SetupButton(this._settings.GetProperty(UpgradableType.SPECIALS_LIGHTNING), this._playerSlotSettings);
		
		this._coins.Text = this._playerSlotSettings._coins.ToString();
		this._gas.Text = this._playerSlotSettings._gas.ToString();
	}

	public UpgradeSettings GetSettings()
	{
		return this._settings;
	}

	/// <summary>
	/// beh is the pressed button. When selected is false or prop is null, the shared upgrade button
	/// is cleared.
	/// </summary>
	public void OnUpdateButtonPressed(UpgradePropertyBehaviour beh, UpgradablePropertyV3 prop, bool selected)
	{
		foreach(UpgradePropertyBehaviour b in this._upgradeBts)
		{
			if(b != beh)
			{
				b.Deselect();
			}
		}
		
		if(selected && prop != null)
		{
			// The header key is the property type's name, for example WEAPON_FIRERATE.
			this._upgradeHeader.Text = Language.Get(prop._propertyType.ToString());
			this._ugpradeDescription.Text = Language.Get(this._upgradeTexts[beh]);
			this._currentUpgradePropBeh = beh;
			this._btUpgrade.SetUpgradeProperty(prop);
		}
		else
		{
			beh = null;
			this._btUpgrade.SetUpgradeProperty(null);
		}
	}

	public int OnDoRealUpgrade(UpgradablePropertyV3 prop)
	{
		LoggerManager.Info("Wants to upgrade!");
		// Both currencies must cover the cost. With 100 coins and 20 gas, a cost of 80 coins and
		// 30 gas fails, nothing is spent and the value stays the same.
		if(this._playerSlotSettings._coins >= prop.GetCoinCost() && this._playerSlotSettings._gas >= prop.GetGasCost())
		{
			// Costs are deducted before Value++, so the price charged is the one checked above.
			this._playerSlotSettings._coins -= prop.GetCoinCost();
			this._playerSlotSettings._gas -= prop.GetGasCost();
			prop.Value++;
			
			// Saved straight away so the purchase is kept even if the app closes.
			this._settingsManager.SaveAllSlots();
			
			// The detail field joins level and new value, for example "5|3" for level 5 at value
			// 3.
			RemoteEventLogger.LogEvent(
				"DinoDefender",
				"info",
				"Upgrade Property " + prop._propertyType.ToString(),
				this._playerSlotSettings._level + "|" + prop.Value,
				SystemInfo.deviceUniqueIdentifier);
			
			if(this._currentUpgradePropBeh != null)
			{
				this._currentUpgradePropBeh.OnUpgraded();
			}
			EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
		}
		else
		{
		}
		
		// Runs on both branches, so the buttons and labels are refreshed even after a failed
		// attempt.
		this.SetupButtons();
		// Returns the raised value, or the same value when the player could not afford the
		// upgrade.
		return prop.Value;
	}
	
	public PlayerSlotSettings GetPlayerSlotSettings()
	{
		return this._playerSlotSettings;
	}

	public void OnShopClick()
	{
		this._fullscreenAdBehaviour.DisableAdmob();
		this._fullscreenAdBehaviour.OnDisable();
		Debug.Log("openshop");
		// The current scene's name is sent as fromScene, and the menu manager loads the credits
		// shop.
		List<LevelChangeParameters> parameters = new List<LevelChangeParameters>();
		MenuManagerBehaviour menuManager = (MenuManagerBehaviour)GameObject.FindObjectOfType(typeof(MenuManagerBehaviour));
		parameters.Add(new LevelChangeParameters("fromScene", Application.loadedLevelName));
		menuManager.StartScene("buyCreditsScene", parameters);
	}
}
