/*
 * Drives one upgrade button in the upgrade menu. SetupButton binds an upgradable property and
 * enables the button only once the player's level reaches the property's unlock level, with debug
 * flags able to force certain specials on. It also plays a one-time unlock effect, or hands it to
 * the story manager. Children are shifted in depth by state, and the count and unlock-level labels
 * are updated. A tap publishes a selection event, resets this toggle and passes the property to
 * UpgradeSettingsBehaviour.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class WeaponUnlockedEvent : EventBase<int> {}




public class UpgradePropertyBehaviour : MonoBehaviour
{
    private UpgradablePropertyV3 _property;
    private UIStateToggleBtn _button;
    private SpriteText _txtCount;

    private SpriteText _txtUnlockLevel;

    public GameObject _unlockEffect;
    public GameObject _upgradeEffect;
    private bool _unlockEffectPlayed;

    public MainMenuStoryManager _storyManager;

    public void Awake()
    {
        _button = GetComponent<UIStateToggleBtn>();
        // Routes this button's input to OnPressed.
        _button.SetInputDelegate(OnPressed);
        // find label
        _txtCount =  gameObject.transform.FindChild("info").GetComponent<SpriteText>();

        // The children "info" and "control_text" must exist and carry SpriteText, or Awake throws.
        _txtUnlockLevel = gameObject.transform.FindChild("control_text").GetComponent<SpriteText>();
    }

    public UpgradablePropertyV3 GetProperty()
    {
        return _property;
    }

    /// <summary>
    /// setup the button
    /// </summary>
    /// <param name="property">UpgradableProperty.</param>
    public void SetupButton(UpgradablePropertyV3 property, PlayerSlotSettings settings)
    {
        _property = property;

        // A null property counts as unlock level 0.
        int unlockLevel = property == null ? 0 :
            BalanceManager.GetBalanceSettings()._upgrades.GetUnlockLevel(property._propertyType);

        // Sets the MonoBehaviour's enabled flag, which the rest of SetupButton treats as the
        // unlocked state. Example: unlock level 5 at player level 4 leaves it false.
        enabled = unlockLevel <= settings._level;

        // Each debug flag forces one special on, whatever the player's level.
        if (property?._propertyType == UpgradableType.SPECIALS_GRENADE && DebugUnlocker._unlockSpell1a)
        {
            enabled = true;
        }
        if (property?._propertyType == UpgradableType.SPECIALS_POISON_GAS && DebugUnlocker._unlockSpell2a)
        {
            enabled = true;
        }
        if (property?._propertyType == UpgradableType.SPECIALS_TAZER && DebugUnlocker._unlockSpell3a)
        {
            enabled = true;
        }
        if (property?._propertyType == UpgradableType.SPECIALS_ARTILLERY && DebugUnlocker._unlockSpell1b)
        {
            enabled = true;
        }
        if (property?._propertyType == UpgradableType.SPECIALS_POISON_STORM && DebugUnlocker._unlockSpell2b)
        {
            enabled = true;
        }
        if (property?._propertyType == UpgradableType.SPECIALS_LIGHTNING && DebugUnlocker._unlockSpell3b)
        {
            enabled = true;
        }

        // Plays at most once per behaviour. With a story manager present, the effect is registered
        // so the story manager can play it later.
        if (!_unlockEffectPlayed && property != null &&
            BalanceManager.GetBalanceSettings()._upgrades.GetIsNewlyUnlocked(property._propertyType, settings._level))
        {
            if (_storyManager == null)
            {
                    PlayUnlockEffect();
            }
            else
            {
                _storyManager.RegisterPlayUnlockEffect(this);
            }            
        }

        // A null property always ends disabled, overriding the checks above.
        if (_property == null)
        {
            enabled = false;
        }

        for (int i = 0; i < gameObject.transform.childCount; ++i)
        {

            Transform child = gameObject.transform.GetChild(i);
            Vector3 pos = child.transform.position;
            // Enabled buttons place children one unit below the parent's z; locked ones place them
            // one unit above it.
            pos.z = gameObject.transform.position.z + (enabled ? - 1.0f : 1.0f);
            child.transform.position = pos;


        }

        _button.controlIsEnabled = enabled;
        
        if (property != null)
        {
            _txtCount.Text = _property.Value.ToString();
        }

        _txtUnlockLevel.Text = "LVL\n" + unlockLevel;
        _txtUnlockLevel.gameObject.SetActive(!enabled);
        // The move is relative to the label's current z, so each SetupButton call shifts it
        // another unit.
        _txtUnlockLevel.transform.position = new Vector3(_txtUnlockLevel.transform.position.x,
                                                         _txtUnlockLevel.transform.position.y,
                                                         _txtUnlockLevel.transform.position.z - 1.0f);

    }

    public void PlayUnlockEffect()
    {
        // Spawns the effect two units toward -z. The flag stops SetupButton from starting it
        // again.
        Instantiate(_unlockEffect, transform.position + new Vector3(0, 0, -2), transform.rotation);
        _unlockEffectPlayed = true;
    }
    
    public void OnUpgraded()
    {
          
    }

    public void OnPressed(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            LoggerManager.Info("Property Pressed");

            UpgradeSettingsBehaviour upgradeBeh = (UpgradeSettingsBehaviour) FindObjectOfType(typeof(UpgradeSettingsBehaviour));
            LoggerManager.Info("btState: " + _button.StateNum);
            // Publishes the selection event before this button resets itself.
            EventAggregator.GetEvent<UpgradablePropertySelectedEvent>().Publish(0);
            Deselect();
            // StateNum is read after Deselect has run, so for an enabled button the last argument
            // is true.
            upgradeBeh.OnUpdateButtonPressed(this, _property, _button.StateNum == 0);
        }
    }

    public void Deselect()
    {
        if (_button.controlIsEnabled)
            _button.SetToggleState(0);
    }
}
