/*
 * Shows a one-time unlock banner when a WeaponUnlockedEvent arrives while the object is enabled:
 * icon, text and a darkening overlay appear, a sound is published, and a coroutine scales the
 * banner up, fades the three parts out and hides them. Enabling hides all three parts, and Awake
 * records the overlay colour so each showing restores it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class WeaponUnlockedBehaviour : MonoBehaviour {

	public PackedSprite _icon;
	public SpriteText _text;
	public AudioClip _unlockedSound;
    public UIButton _darken;
	
	private Color _darkStartColor;
	
	public void Awake() {
        _darkStartColor = _darken.Color;
	}
	
	public void OnEnable() {
		EventAggregator.GetEvent<WeaponUnlockedEvent>().Subscribe(OnWeaponUnlocked);
		
		_icon.gameObject.SetActive(false);
		_text.gameObject.SetActive(false);
        _darken.gameObject.SetActive(false);
	}
	
	public void OnDisable() {
		EventAggregator.GetEvent<WeaponUnlockedEvent>().Unsubscribe(OnWeaponUnlocked);
	}
	
	private void OnWeaponUnlocked(int weaponIndex) {
        // play message only once
        PlayerSlotSettings slot = UpgradeHelper.GetPlayerSlotSettings();

        // Slot 2 and weapon 3 give 23; the key is unique per slot only while weaponIndex stays
        // between 0 and 9.
        int keyValue = slot._slotNr * 10 + weaponIndex;

        // The flag lives in PlayerPrefs, so after the first showing the banner stays hidden in
        // later sessions too.
        if (PlayerPrefs.HasKey("unlockedplayed" + keyValue))
        {
            return;
        }
        else
        {
            // set unlocked modes played
            PlayerPrefs.SetInt("unlockedplayed" + keyValue, keyValue);
            PlayerPrefs.Save();
        }

		// Undoes the scale and transparency left by the last run of DoAnimation.
		transform.localScale = new Vector3(1f, 1f, 1f);
		_icon.Color = Color.white;
		_text.Color = Color.white;
        _darken.Color = _darkStartColor;
		
		_icon.gameObject.SetActive(true);
		_text.gameObject.SetActive(true);
        _darken.gameObject.SetActive(true);
		
		int spriteIndex = 0;
		// Indexes outside 0 to 3 keep animation 0.
		switch(weaponIndex) {
			case 0: spriteIndex = 0; break;
			case 1: spriteIndex = 4; break;
			case 2: spriteIndex = 7; break;
			case 3: spriteIndex = 11; break;
		}
		
		_icon.PlayAnim(spriteIndex);
		
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("DINO_buy_coin-crystal_click_3");
		StartCoroutine("DoAnimation");
	}
	
	private IEnumerator DoAnimation() {
		// wait a bit
		yield return new WaitForSeconds(1f);
		
		// The 2 s scale tween is still running when the 1 s fades start, so they overlap.
		HOTween.To(transform, 2f, "localScale", new Vector3(2, 2, 0));
		
		yield return new WaitForSeconds(1f);
		
		HOTween.To(_icon, 1f, "Color", new Color(1,1,1,0));
		HOTween.To(_text, 1f, "Color", new Color(1,1,1,0));
        HOTween.To(_darken, 1f, "Color", new Color(1, 1, 1, 0));
		
		yield return new WaitForSeconds(1f);
		
		// Reached about 3 s after the event, once all fades have finished.
		_icon.gameObject.SetActive(false);
		_text.gameObject.SetActive(false);
        _darken.gameObject.SetActive(false);
	}
}
