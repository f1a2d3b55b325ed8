/*
 * Grants a one-time gas bonus at scene start when more than one day has passed since the last
 * login. It then shows the amount, saves all slots and refreshes the coin and crystal display.
 */
using UnityEngine;

public class TimeRewardBehaviour : MonoBehaviour
{

    public AlertTextBehaviour _alertTextTimeReward;
    public PlayerSettingsManagerBehaviour _settingsManager;
    public UpgradeSettingsBehaviour _upgradeBeh;
    // Use this for initialization
    void Start()
    {
        if (FBInitGlobal._daysSinceLastLogin > 1)
        {
            // Example: 4 days since the last login gives a reward of 7.
            int reward = 3 + FBInitGlobal._daysSinceLastLogin;
            // Cleared so a later Start in the same run does not grant the bonus again.
            FBInitGlobal._daysSinceLastLogin = 0;
           _alertTextTimeReward.ShowText(Language.Get("Received Chemicals Bonus") + " " + reward);
            UpgradeHelper.GetPlayerSlotSettings()._gas += reward;
            Debug.Log(" player slot settings " + UpgradeHelper.GetPlayerSlotSettings()._gas + " lvl " + UpgradeHelper.GetPlayerSlotSettings()._level);
            _settingsManager.SaveAllSlots();
            _upgradeBeh.UpdateCoinCrystalSprites();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
