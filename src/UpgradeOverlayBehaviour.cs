/*
 * Controls the upgrade screen's panels: one for each of weapon, grenade, poison and tazer, plus an
 * upgradable-property panel, shown over a dark background. Every show method first calls
 * OnBackPressed, which hides everything, resets the category buttons and recomputes from the
 * slot's level which of grenade, poison and tazer are locked. The lock checks that follow
 * therefore read fresh button states. Pressing a category whose panel is already open closes it.
 * Escape, CloseOverlayEvent and UpgradablePropertySelectedEvent feed the same paths, and opening a
 * panel publishes UpgradeRequestRefresh so option buttons redraw.
 */
using UnityEngine;

public class UpgradeOverlayBehaviour : MonoBehaviour {
	/// <summary>
	/// Option panels, one per category, each toggled by the matching OnShow method.
	/// </summary>
	public GameObject _weaponOverlay;
	public GameObject _grenadeOverlay;
	public GameObject _poisonOverlay;
	public GameObject _tazerOverlay;

    /// <summary>
    /// Dimming layer shown behind whichever panel is open.
    /// </summary>
    public GameObject _blackOverlayBackground;
    public GameObject _upgradablePropertyOveray;

    /// <summary>
    /// Category buttons. State 1 marks the category whose panel is open, state 2 is set together
    /// with controlIsEnabled false for a locked category, and 0 is used otherwise.
    /// </summary>
    public UIStateToggleBtn _btWeapon;
    public UIStateToggleBtn _btGrenade;
    public UIStateToggleBtn _btPoison;
    public UIStateToggleBtn _btTazer;

    /// <summary>
    /// True while a panel is open; only then does Escape close it.
    /// </summary>
    bool _isActive = false;
    bool _doOnce = false;

    /// <summary>
    /// Starts with every panel hidden and the lock states already computed.
    /// </summary>
    public void Start() {
        this.OnBackPressed();
    }

    public void Update() {
        if (this._isActive && Input.GetKeyDown(KeyCode.Escape)) {
            this.OnBackPressed();
        }
    }

    /// <summary>
    /// Paired with OnDisable so a disabled overlay receives neither event; the int payloads are not
    /// used.
    /// </summary>
    public void OnEnable() {
        EventAggregator.GetEvent<CloseOverlayEvent>().Subscribe(this.OnCloseOverlayEvent);
        EventAggregator.GetEvent<UpgradablePropertySelectedEvent>().Subscribe(this.OnUpgradablePropertySelected);
    }

    public void OnDisable() {
        EventAggregator.GetEvent<CloseOverlayEvent>().Unsubscribe(this.OnCloseOverlayEvent);
        EventAggregator.GetEvent<UpgradablePropertySelectedEvent>().Unsubscribe(this.OnUpgradablePropertySelected);
    }

    void OnUpgradablePropertySelected(int unused) {
        this.OnShowUpgradableProperty();
    }

    void OnCloseOverlayEvent(int unused) {
        this.OnBackPressed();
    }

	public void OnBackPressed() {
        Debug.Log("onbackpressed");
        this._blackOverlayBackground.SetActive(false);
		this._weaponOverlay.SetActive(false);
		this._grenadeOverlay.SetActive(false);
		this._poisonOverlay.SetActive(false);
		this._tazerOverlay.SetActive(false);

        this._upgradablePropertyOveray.SetActive(false);

        // The weapon category has no lock, so its button always returns to state 0.
        this._btWeapon.SetState(0);

        PlayerSlotSettings settings = UpgradeHelper.GetPlayerSlotSettings();
        BalanceSettings balanceSettings = BalanceManager.GetBalanceSettings();

        // The unlock level comes from the balance costs table indexed by upgradable type. With an
        // unlock level of 5, a slot at level 5 unlocks the button and a slot at level 4 locks it,
        // unless the matching debug flag is set.
        if (balanceSettings._upgrades._costs[(int)UpgradableType.GRENADE]._unlockLevel <= settings._level || DebugUnlocker._unlockSpell1a) {
            this._btGrenade.SetState(0);
            this._btGrenade.controlIsEnabled = true;
        } else {
            this._btGrenade.SetState(2);
            this._btGrenade.controlIsEnabled = false;
        }

        if (balanceSettings._upgrades._costs[(int)UpgradableType.POISON_GAS]._unlockLevel <= settings._level || DebugUnlocker._unlockSpell2a) {
            this._btPoison.SetState(0);
            this._btPoison.controlIsEnabled = true;
        } else {
            this._btPoison.SetState(2);
            this._btPoison.controlIsEnabled = false;
        }

        if (balanceSettings._upgrades._costs[(int)UpgradableType.TAZER]._unlockLevel <= settings._level || DebugUnlocker._unlockSpell3a) {
            this._btTazer.SetState(0);
            this._btTazer.controlIsEnabled = true;
        } else {
            this._btTazer.SetState(2);
            this._btTazer.controlIsEnabled = false;
        }


        this._isActive = false;
	}

    public void OnShowUpgradableProperty() {
        // Works as a toggle: selecting the property again while its panel is open just closes it.
        if (this._upgradablePropertyOveray.activeInHierarchy) {
            this.OnBackPressed();
            return;
        }

        // Resetting first keeps at most one panel open at a time.
        this.OnBackPressed();
        this._blackOverlayBackground.SetActive(true);
        this._upgradablePropertyOveray.SetActive(true);
        this._btWeapon.SetState(0);

        this.SetToZeroIfNotDisabled(this._btGrenade);
        this.SetToZeroIfNotDisabled(this._btPoison);
        this.SetToZeroIfNotDisabled(this._btTazer);

        this._isActive = true;

        // Asks option buttons and selected icons to redraw from the current slot settings.
        EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
    }

    /// <summary>
    /// Leaves locked buttons in their locked state; only unlocked ones return to 0.
    /// </summary>
    void SetToZeroIfNotDisabled(UIStateToggleBtn btn) {
        if (btn.StateNum != 2 && btn.controlIsEnabled) {
            btn.SetState(0);
        }
    }

	/// <summary>
	/// Weapon has no lock check, so its panel always opens.
	/// </summary>
	public void OnShowWeapon() {
		if (this._weaponOverlay.active) {
			this.OnBackPressed();
			return;
		}

        this.OnBackPressed();
		this._blackOverlayBackground.SetActive(true);
		this._weaponOverlay.SetActive(true);
        this._btWeapon.SetState(1);

        this.SetToZeroIfNotDisabled(this._btGrenade);
        this.SetToZeroIfNotDisabled(this._btPoison);
        this.SetToZeroIfNotDisabled(this._btTazer);


        this._isActive = true;

        EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
	}

	public void OnShowGrenade() {
        if (this._grenadeOverlay.activeInHierarchy) {
            this.OnBackPressed();
			return;
		}

        this.OnBackPressed();

        // OnBackPressed has just recomputed the lock, so a locked grenade leaves every panel
        // closed.
        if (this._btGrenade.StateNum == 2 || !this._btGrenade.controlIsEnabled) {
            return;
        }

        this._blackOverlayBackground.SetActive(true);
        this._grenadeOverlay.SetActive(true);

        this._btWeapon.SetState(0);
        this._btGrenade.SetState(1);

        this.SetToZeroIfNotDisabled(this._btPoison);
        this.SetToZeroIfNotDisabled(this._btTazer);

        this._isActive = true;

        EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
	}

	public void OnShowPoison() {
		if (this._poisonOverlay.activeInHierarchy) {
			this.OnBackPressed();
			return;
		}

        this.OnBackPressed();

        // Same lock gate as grenade: a locked poison button opens nothing.
        if (this._btPoison.StateNum == 2 || !this._btPoison.controlIsEnabled) {
            return;
        }

        this._blackOverlayBackground.SetActive(true);
		this._poisonOverlay.SetActive(true);

        this._btWeapon.SetState(0);
        this._btPoison.SetState(1);
        this.SetToZeroIfNotDisabled(this._btGrenade);
        this.SetToZeroIfNotDisabled(this._btTazer);

        this._isActive = true;

        EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
	}

	public void OnShowTazer() {
		if (this._tazerOverlay.active) {
			this.OnBackPressed();
			return;
		}

        this.OnBackPressed();

        // Same lock gate: a locked tazer button opens nothing.
        if (this._btTazer.StateNum == 2 || !this._btTazer.controlIsEnabled) {
            return;
        }

        this._blackOverlayBackground.SetActive(true);
        this._tazerOverlay.SetActive(true);

        this._btWeapon.SetState(0);
        this._btTazer.SetState(1);
        this.SetToZeroIfNotDisabled(this._btGrenade);
        this.SetToZeroIfNotDisabled(this._btPoison);

        this._isActive = true;

        EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
	}
}
