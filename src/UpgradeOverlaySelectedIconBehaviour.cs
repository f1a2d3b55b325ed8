/*
 * Shows the slot's current selection for one category on a PackedSprite by playing an animation
 * chosen from that selection. Start reads the slot settings and the sprite and draws once. After
 * that, each UpgradeRequestRefresh received while the component is enabled redraws it.
 */
using System;
using UnityEngine;

public class UpgradeOverlaySelectedIconBehaviour : MonoBehaviour {
    public UpgradeOverlayButtonBehaviour.Overlaytype _type;

    PackedSprite         _sprite;
    PlayerSlotSettings _settings;

    public void Start() {
        this._settings = UpgradeHelper.GetPlayerSlotSettings();
        this._sprite = this.GetComponent<PackedSprite>();

        this.OnRequestRefresh(0);
    }

    public void OnEnable() {
        EventAggregator.GetEvent<UpgradeRequestRefresh>().Subscribe(this.OnRequestRefresh);
    }

    public void OnDisable() {
        EventAggregator.GetEvent<UpgradeRequestRefresh>().Unsubscribe(this.OnRequestRefresh);
    }

    void SetIcon() {
        switch (this._type) {
            case UpgradeOverlayButtonBehaviour.Overlaytype.WEAPON:
                // Weapon selections 0, 1, 2 and 3 map to animations 0, 4, 7 and 11; any other
                // selection falls back to animation 0.
                int anim = 0;

                switch (this._settings._selectedWeapon) {
                    case 0:
                        anim = 0;
                        break;

                    case 1:
                        anim = 4;
                        break;

                    case 2:
                        anim = 7;
                        break;

                    case 3:
                        anim = 11;
                        break;
                }

                this._sprite.PlayAnim(anim);
                break;

            // Spell categories use the selection number directly as the animation index, so poison
            // option 2 plays animation 2.
            case UpgradeOverlayButtonBehaviour.Overlaytype.GRENADE:
                this._sprite.PlayAnim(this._settings._selectedGrenade);
                break;

            case UpgradeOverlayButtonBehaviour.Overlaytype.POISON:
                this._sprite.PlayAnim(this._settings._selectedPoison);
                break;

            case UpgradeOverlayButtonBehaviour.Overlaytype.TAZER:
                this._sprite.PlayAnim(this._settings._selectedTazer);
                break;

            default:
                throw new UnityException("Invalid overlaytype in IsEnabled!");
        }
    }

    public void OnRequestRefresh(int unused) {
        this.SetIcon();
    }
}
