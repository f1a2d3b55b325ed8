/*
 * Sets up the Play Games session when the scene starts. It sets where achievement toasts appear
 * and caches the local player's info. On Android it loads that player's avatar when an avatar URL
 * exists. It then requests fresh achievement and leaderboard data and reveals a fixed list of
 * achievement IDs. Other code reads the cached player info through GetPlayerInfo.
 */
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
        // The avatar request is skipped on other platforms and whenever the player info has no
        // avatar URL.
        if (Application.platform == RuntimePlatform.Android && _playerInfo.avatarUrl != null)
        {
            PlayGameServices.loadProfileImageForUri(_playerInfo.avatarUrl);
        }

        // Load achievements and reveal them; they are unlocked only as they are earned
        PlayGameServices.reloadAchievementAndLeaderboardData();

        // Twenty-seven reveal calls follow, in order, right after the reload request. A new
        // achievement stays hidden until a matching reveal line is added here.
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_01");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_02");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_03");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_04");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_05");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_06");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_07");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_08");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_09");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_10");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_11");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_12");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_13");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_14");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_15");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_16");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_17");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_18");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_19");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_20");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_21");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_22");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_23");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_24");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_25");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_26");
        PlayGameServices.revealAchievement("ACHIEVEMENT_ID_27");
    }

    /// <summary>
    /// Returns the info cached in Start. Before Start has run, the field still holds its default
    /// null.
    /// </summary>
    public GPGPlayerInfo GetPlayerInfo()
    {
        return _playerInfo;
    }
}
