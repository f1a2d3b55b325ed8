/*
 * Sets the bunker's sprites from the player's upgrade levels and adds looping damage particle
 * effects as damage grows. Start reads the armor and autodefence levels once from the slot
 * settings and picks an animation tier for each. SetDamage maps a damage value to one of three
 * effect tiers. It creates each tier's effect at most once and keeps it in the matching _actual
 * field.
 */
using UnityEngine;


public class BunkerBehaviour : MonoBehaviour {

    public PackedSprite _autodefence;
    public PackedSprite _overlay;

	public ParticleSystem _lowDmg;
	public ParticleSystem _medDmg;
	public ParticleSystem _highDmg;



	/// <summary>
	/// These hold the spawned effect instances. A non-null value means that tier's effect has
	/// already been created.
	/// </summary>
	ParticleSystem _actualLowDmg;
	ParticleSystem _actualMedDmg;
	ParticleSystem _actualHighDmg;




    void Start() {


        PlayerSlotSettings _playerSlotSettings = UpgradeHelper.GetPlayerSlotSettings();
        float armorLevel = _playerSlotSettings.GetProperty(UpgradableType.BUNKER_ARMOR).Value;

        float lvlFrontDefence = _playerSlotSettings.GetProperty(UpgradableType.BUNKER_AUTODEFENCE).Value;


        // An autodefence level below 1 plays no animation. Levels 1 to 14 play lvl1, and 15 or
        // above play lvl2.
        if(lvlFrontDefence<1){
        } else if(lvlFrontDefence < 15){
            _autodefence.PlayAnim("lvl1");
        } else {
            _autodefence.PlayAnim("lvl2");
        }

        // Armor below 5 gives the base sprite lvl0 and the overlay lvl1. Armor 5 to 9 gives lvl1,
        // 10 to 19 gives lvl2, and 20 or more gives lvl3. For example, armor 12 plays lvl2 on
        // both.
        if(armorLevel<5) {
            transform.GetComponent<PackedSprite>().PlayAnim("lvl0");
            _overlay.PlayAnim("lvl1");
        } else if (armorLevel < 10) {
            transform.GetComponent<PackedSprite>().PlayAnim("lvl1");
            _overlay.PlayAnim("lvl1");
        } else if (armorLevel < 20) {
            transform.GetComponent<PackedSprite>().PlayAnim("lvl2");
            _overlay.PlayAnim("lvl2");
        } else {
            transform.GetComponent<PackedSprite>().PlayAnim("lvl3");
            _overlay.PlayAnim("lvl3");
        }

    }
	
    /// <summary>
    /// Damage above 70 selects high, above 50 medium, and above 20 low. At 20 or below nothing
    /// happens. Only the tier directly below the chosen one is stopped. For example, damage 60
    /// while the low effect runs stops low and spawns medium.
    /// </summary>
    public void SetDamage(float damage) {
		if(damage > 70.0f) {
			if(_actualHighDmg == null) {
				if(_actualMedDmg != null) {
					_actualMedDmg.Stop();
				}
				// The effect is placed 4 units lower on z than the bunker, with the bunker's
				// rotation.
				_actualHighDmg = Instantiate(_highDmg, transform.position-new Vector3(0f,0f,4f), transform.rotation) as ParticleSystem;
				_actualHighDmg.loop = true;
			}
		} else if(damage > 50.0f) {
			if(_actualMedDmg == null) {
				if(_actualLowDmg != null) {
					_actualLowDmg.Stop();
				}
				_actualMedDmg = Instantiate(_medDmg, transform.position-new Vector3(0f,0f,4f), transform.rotation) as ParticleSystem;
				_actualMedDmg.loop = true;
			}
		} else if(damage > 20.0f) {
			if(_actualLowDmg == null) {
				_actualLowDmg = Instantiate(_lowDmg, transform.position-new Vector3(0f,0f,4f), transform.rotation) as ParticleSystem;
				_actualLowDmg.loop = true;
			}
		}

	}
	

}
