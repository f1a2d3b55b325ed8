/*
 * Drives one option button inside an upgrade panel, identified by a category and an option number.
 * Its state comes from the player slot: 2 when the option is locked, 1 when it is the slot's
 * selected option for that category, and 0 otherwise. Pressing an unlocked, unselected option
 * stores it in the slot and saves the slot. It then publishes UpgradeRequestRefresh so the buttons
 * and icons redraw, and CloseOverlayEvent to hide the panels. Weapon choices also publish
 * WeaponSelectedEvent.
 */
using System;
using UnityEngine;

public class UpgradeOverlayButtonBehaviour : MonoBehaviour {
    public enum Overlaytype {
        WEAPON,
        GRENADE,
        POISON,
        TAZER
    };

    UIStateToggleBtn _button;

    public Overlaytype _type;
    /// <summary>
    /// Option index within the category; option 0 is always available.
    /// </summary>
    public int         _typeNumber;

    PlayerSlotSettings _settings;
    BalanceSettings    _balanceSettings;

    public void Awake() {
        this._button = this.GetComponent<UIStateToggleBtn>();
    }

    /// <summary>
    /// Settings are loaded here, so OnRequestRefresh ignores refreshes that arrive before Start.
    /// </summary>
    public void Start() {
        this._settings = UpgradeHelper.GetPlayerSlotSettings();
        this._balanceSettings = BalanceManager.GetBalanceSettings();

        EventAggregator.GetEvent<UpgradeRequestRefresh>().Subscribe(this.OnRequestRefresh);
        this.OnRequestRefresh(0);
    }

    public void OnEnable() {
        EventAggregator.GetEvent<UpgradeRequestRefresh>().Subscribe(this.OnRequestRefresh);
    }

    public void OnDisable() {
        EventAggregator.GetEvent<UpgradeRequestRefresh>().Unsubscribe(this.OnRequestRefresh);
    }

    /// <summary>
    /// Every nonzero option of a spell category shares one unlock. Grenade options use the
    /// ARTILLERY unlock level, poison uses POISON_STORM and tazer uses LIGHTNING, each also opened
    /// by its debug flag. Weapons ask the slot about each option number.
    /// </summary>
    bool IsEnabled() {
        if (this._typeNumber == 0) return true;

        switch (this._type) {
            case Overlaytype.WEAPON:
                return this._settings.IsWeaponEnabled(this._typeNumber);

            case Overlaytype.GRENADE:
                return this._balanceSettings._upgrades._costs[(int)UpgradableType.ARTILLERY]._unlockLevel <= this._settings._level || DebugUnlocker._unlockSpell1b;

            case Overlaytype.POISON:
                return this._balanceSettings._upgrades._costs[(int)UpgradableType.POISON_STORM]._unlockLevel <= this._settings._level || DebugUnlocker._unlockSpell2b;

            case Overlaytype.TAZER:
                return this._balanceSettings._upgrades._costs[(int)UpgradableType.LIGHTNING]._unlockLevel <= this._settings._level || DebugUnlocker._unlockSpell3b;

            default:
                throw new UnityException("Invalid overlaytype in IsEnabled!");
        }
    }

    bool IsSelected() {
        switch (this._type) {
            case Overlaytype.WEAPON:
                return this._settings._selectedWeapon == this._typeNumber;

            case Overlaytype.GRENADE:
                return this._settings._selectedGrenade == this._typeNumber;

            case Overlaytype.POISON:
                return this._settings._selectedPoison == this._typeNumber;

            case Overlaytype.TAZER:
                return this._settings._selectedTazer == this._typeNumber;

            default:
                throw new UnityException("Invalid overlaytype in IsSelected!");
        }
    }

    /// <summary>
    /// Writes this option as the category's selection, then saves and notifies. The close event
    /// makes UpgradeOverlayBehaviour hide all panels.
    /// </summary>
    void SetSelected(bool selected) {
        switch (this._type) {
            case Overlaytype.WEAPON:
                this._settings._selectedWeapon = this._typeNumber;
                break;

            case Overlaytype.GRENADE:
                this._settings._selectedGrenade = this._typeNumber;
                break;

            case Overlaytype.POISON:
                this._settings._selectedPoison = this._typeNumber;
                break;

            case Overlaytype.TAZER:
                this._settings._selectedTazer = this._typeNumber;
                break;

            default:
                throw new UnityException("Invalid overlaytype in IsSelected!");
        }

        UpgradeHelper.SaveSlot();
        EventAggregator.GetEvent<UpgradeRequestRefresh>().Publish(0);
        EventAggregator.GetEvent<CloseOverlayEvent>().Publish(0);

        if (this._type == Overlaytype.WEAPON) {
            Debug.Log("set selected" + this._typeNumber);
            EventAggregator.GetEvent<WeaponSelectedEvent>().Publish(this._typeNumber);
        }
    }


    /// <summary>
    /// Locked takes precedence over selected. With an ARTILLERY unlock level of 8 and slot level 6,
    /// grenade option 1 shows state 2 even when it is the stored selection.
    /// </summary>
    public void OnRequestRefresh(int unused) {
        // Null until Start runs, while OnEnable can subscribe earlier.
        if (_settings == null) {
            return;
        }

        if (!this.IsEnabled()) {
            this._button.SetState(2);
        } else if (this.IsSelected()) {
            this._button.SetState(1);
        } else {
            this._button.SetState(0);
        }
    }

    public void OnPressed() {
        // A locked option changes nothing in the slot.
        if (!this.IsEnabled()) {
            this._button.SetState(2);
            return;
        }

        // Pressing the current selection closes the panel without saving anything.
        if (this.IsSelected()) {
            this._button.SetState(1);
            EventAggregator.GetEvent<CloseOverlayEvent>().Publish(0);
            return;
        }

        this.SetSelected(true);
    }
}
