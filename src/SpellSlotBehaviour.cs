/*
 * Represents one special-attack slot and gates its spell by level, energy and reload. On Start, it
 * compares the unlock level for its upgradable type with the player's level. If the slot is still
 * locked and no debug flag applies, it spawns the locked placeholder and deactivates itself. Each
 * unpaused frame, it turns the spell's reload progress into the material's _CutOff. Input code
 * calls StartDragging, UpdateDragging and EndDragging in that order. Energy is deducted only when
 * a drag that passed CanLaunch ends.
 */
using UnityEngine;

public class SpellSlotBehaviour : MonoBehaviour{
	
	public SpellBehaviour _spell;
	
	public UpgradableType _upgradableType;
	
	public GameObject _lockedObject;
	
	public PackedSprite[] _mySprites;
	
	bool _draggingSpell = false;

	float GetAvailableEnergy(){
		return MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().GetEnergy();
	}
	
	void ReduceAvailableEnergy(float reduction){
		MonobehaviourSingleton<PlayerSettingsBehaviour>.Instance().ReduceEnergy(reduction);
		
	}

	// Use this for initialization
	public void Start () {

		int _unlockedLevel = BalanceManager.GetBalanceSettings()._upgrades.GetUnlockLevel(_upgradableType);
		int _playerLevel = UpgradeHelper.GetPlayerSlotSettings()._level;
		
		// Equal levels count as unlocked; the slot is locked only while the unlock level is
		// strictly higher.
		if(_unlockedLevel > _playerLevel){
			
			//DEBUG UNLOCK Specials
			bool _showLockedImage = true;
			if(_upgradableType == UpgradableType.SPECIALS_GRENADE && DebugUnlocker._unlockSpell1a) _showLockedImage = false;
			if(_upgradableType == UpgradableType.SPECIALS_POISON_GAS && DebugUnlocker._unlockSpell2a) _showLockedImage = false;
			if(_upgradableType == UpgradableType.SPECIALS_TAZER && DebugUnlocker._unlockSpell3a) _showLockedImage = false;
			
			if(_upgradableType == UpgradableType.SPECIALS_ARTILLERY && DebugUnlocker._unlockSpell1b) _showLockedImage = false;
			if(_upgradableType == UpgradableType.SPECIALS_POISON_STORM && DebugUnlocker._unlockSpell2b) _showLockedImage = false;
			if(_upgradableType == UpgradableType.SPECIALS_LIGHTNING && DebugUnlocker._unlockSpell3b) _showLockedImage = false;
			
			//LOCKING
			if(_showLockedImage){
				GameObject.Instantiate(_lockedObject, transform.position, Quaternion.identity);
				// Deactivating stops Update, so a locked slot never drives its material or spell.
				gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if(MonobehaviourSingleton<LevelLoader>.Instance().IsPaused()) return;

		float _reloaded = _spell.GetReloadedPercentage();
		
		// The cutoff never drops below 0.05, e.g. reloaded 0.3 gives 0.7, fully reloaded gives
		// 0.05 rather than 0.
		GetComponent<Renderer>().material.SetFloat("_CutOff", Mathf.Max(.05f, 1-_reloaded));

	}
	
	public bool CanLaunch(){
		return _spell.CanLaunch(GetAvailableEnergy());
	}
	
	public void StartDragging(Vector3 position){
		if(CanLaunch()){
			_draggingSpell = true;
			_spell.LaunchDragStart(position);
		}
	}
	
	public void DisplayCanLaunch(){
		if(CanLaunch()){
			
			foreach(PackedSprite _spr in _mySprites){
				_spr.SetColor( new Color(_spr.color.r, _spr.color.g, _spr.color.b, 1) );
			}
			// Only the third sprite is resized, and the guard skips resizing when fewer than three
			// sprites are assigned.
			if(_mySprites.Length >= 3){
				_mySprites[2].transform.localScale = new Vector3(0.2828583f, 0.2828583f, 0.2828583f);
			}
		} else {
			
			foreach(PackedSprite _spr in _mySprites){
				_spr.SetColor( new Color(_spr.color.r, _spr.color.g, _spr.color.b, 0.5f) );
			}
			if(_mySprites.Length >= 3){
				_mySprites[2].transform.localScale = new Vector3(0.14f, 0.14f, 0.14f);
			}
		}
	}
	
	public void UpdateDragging(Vector3 position){
		if(_draggingSpell){
			_spell.LaunchDragUpdate(position);
		}
	}
	
	public void EndDragging(Vector3 position){
		if(_draggingSpell){
			_draggingSpell = false;
			// Energy is deducted before the spell launches, using the spell's own _energyNeeded.
			ReduceAvailableEnergy(_spell._energyNeeded);
			
			_spell.LaunchDragEnd(position);
		}
	}

	public virtual void SetStrength(int strength){
		//do nothing
	}

}
