/*
 * Fills two labels on the level map: awards earned out of the total, and the player's current
 * level from the slot settings.
 */
using UnityEngine;

public class LevelMapTextsBehaviour : MonoBehaviour {

    public SpriteText _level;
    public SpriteText _awards;

	// Use this for initialization
	void Start () 
    {
        PopulateAwards();
        PopulateLevel();
	}

    void PopulateAwards()
    {
        StatisticsElement statsElem = MonobehaviourSingleton<GlobalStatistics>.Instance().GetStatisticsElement();
        // A new Awards reads the statistics now, so the count reflects the current numbers.
        Awards awards = new Awards();
        int numTotalAwards = awards._awardList.Count;
        int numAcquired = 0;
        foreach (Award award in awards._awardList)
        {
            if (award._success)
                numAcquired++;
        }
        // Example: 7 earned of the 21 awards shows "7/21".
        _awards.Text = numAcquired + "/" + numTotalAwards;
    }
    void PopulateLevel()
    {
        // Concatenating with an empty string turns the integer level into text.
        _level.Text = "" + UpgradeHelper.GetPlayerSlotSettings()._level;
    }
}
