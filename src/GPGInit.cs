using Holoville.HOTween;
using UnityEngine;

public class GPGInit : MonoBehaviour
{
    private GPGPlayerInfo _playerInfo;
	// Use this for initialization
    public void Start()
    {
        PlayGameServices.setAchievementToastSettings(GPGToastPlacement.Bottom, 50);

        _playerInfo = PlayGameServices.getLocalPlayerInfo();
        if (Application.platform == RuntimePlatform.Android && _playerInfo.avatarUrl != null)
        {
            PlayGameServices.loadProfileImageForUri(_playerInfo.avatarUrl);
        }

        // Load achievements,             
        PlayGameServices.reloadAchievementAndLeaderboardData();

        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_01", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_02", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_03", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_04", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_05", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_06", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_07", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_08", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_09", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_10", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_11", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_12", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_13", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_14", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_15", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_16", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_17", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_18", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_19", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_20", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_21", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_22", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_23", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_24", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_25", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_26", false);
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_27", false);
    }

    public GPGPlayerInfo GetPlayerInfo()
    {
        return _playerInfo;
    }
}
