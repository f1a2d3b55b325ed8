/*
 * Fills the weapon info panel with the localized name and description of a weapon option. It does
 * so on Start for the slot's stored weapon, and afterwards whenever WeaponSelectedEvent arrives
 * while the component is enabled.
 */
using UnityEngine;

public class WeaponUpgradeInfoBehaviour : MonoBehaviour {
    public SpriteText _descriptionHeader;
    public SpriteText _descriptionInfo;
    public SpriteText _costText;
    public GameObject _costCrystal;
    public GameObject _costCoins;
    public UIButton   _upgradeButton;

    PlayerSlotSettings _settings;

    
    public void OnEnable() {
        EventAggregator.GetEvent<WeaponSelectedEvent>().Subscribe(this.OnWeaponSelected);
    }

    public void OnDisable() {
        Debug.Log("on disable");
        EventAggregator.GetEvent<WeaponSelectedEvent>().Unsubscribe(this.OnWeaponSelected);
    }

    public void Start() {
        this._settings = UpgradeHelper.GetPlayerSlotSettings();
        this.OnWeaponSelected(this._settings._selectedWeapon);
    }

    /// <summary>
    /// Appends a separating comma and space to non-empty text, so "Fast" becomes "Fast, "; null or
    /// empty text is returned as is.
    /// </summary>
    string AddFiller(string description) {
        if (!string.IsNullOrEmpty(description)) {
            return description + ", ";
        } else {
            return description;
        }
    }

    void OnWeaponSelected(int selection) {
        Debug.Log("weapon selection " + selection + "selected wpn " + UpgradeHelper.GetPlayerSlotSettings()._selectedWeapon);
        // Keys are built from the option number, so selection 2 reads WEAPONNAME2 and WEAPONDESC2.
        this._descriptionHeader.Text = Language.Get("WEAPONNAME" + selection);
        this._descriptionInfo.Text   = Language.Get("WEAPONDESC" + selection);
        // Clears the cost display, hides both currency icons and puts the upgrade button in state
        // 3.
        this._costText.Text          = string.Empty;

        this._costCoins.SetActive(false);
        this._costCrystal.SetActive(false);

        this._upgradeButton.SetState(3);
    }
}
