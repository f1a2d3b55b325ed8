/*
 * Defines achievement thresholds and checks them against the player's lifetime statistics. Each
 * Award pairs a localized headline and description with a required count and the count reached so
 * far, and marks itself successful once the count meets the threshold. Awards builds a fixed list
 * of 21 such entries at construction: three rising tiers for each of seven counters read once from
 * the global statistics element. The list is therefore a snapshot, and creating a new Awards is
 * how callers see current numbers.
 */
using UnityEngine;
using System.Collections;

public class Award
{
    public string _headline = string.Empty;
    public string _description = string.Empty;

    /// <summary>
    /// The 100000 default only survives the parameterless constructor, which also leaves headline
    /// and description empty and _success false.
    /// </summary>
    public long _needed = 100000;
    public long _achieved;
    /// <summary>
    /// Becomes true once achieved &gt;= needed, either at construction or in QueryFirstTimeSuccess,
    /// and no code here sets it back to false.
    /// </summary>
    public bool _success;

    public Award(string head, string des, long needed, long achieved)
    {
        _headline = head;
        _description = des;
        _needed = needed;
        _achieved = achieved;
        // Equal counts already count as success: needed 100 with achieved 100 or 120 gives true,
        // achieved 99 gives false.
        _success = achieved >= needed;
    }

    /// <summary>
    /// Keeps the field defaults; used where an Award placeholder is needed before a real one is
    /// picked from the list.
    /// </summary>
    public Award()
    {
    }

    /// <summary>
    /// Returns true only on the call that first crosses the threshold: with needed 500 and _success
    /// false, newAchieved 500 sets and returns true; every later call returns false. _achieved
    /// itself is not updated here.
    /// </summary>
    public bool QueryFirstTimeSuccess(int newAchieved)
    {
        if (!_success)
        {
            _success = newAchieved >= _needed;
            return _success;
        }
        return false;
    }
}

public class Awards
{

    public System.Collections.ArrayList _awardList;
    /// <summary>
    /// Field initializers run before the constructor body, so the statistics singleton must be
    /// available whenever an Awards is created.
    /// </summary>
    StatisticsElement statElem = MonobehaviourSingleton<GlobalStatistics>.Instance().GetStatisticsElement();

    public Awards()
    {
        // ArrayList stores plain objects, so readers cast each item back to Award.
        _awardList = new System.Collections.ArrayList();
        // Each award copies the counter value at this moment; later statistics changes do not
        // reach entries already built.
        _awardList.Add(new Award
                        (   Language.Get("Dino killer")
                            , Language.Get( "Kill 100 dinos")
                            , 100
                            , statElem.enemiesKilled));

        _awardList.Add(new Award
                        (   Language.Get("Dino terminator")
                            , Language.Get("Kill 500 dinos")
                            , 500
                            , statElem.enemiesKilled));

        _awardList.Add(new Award
                        ( Language.Get("Dino anihilator")
                            , Language.Get("Kill 1000 dinos")
                            , 1000
                            , statElem.enemiesKilled));
        // Boss tiers use much smaller thresholds (5, 10, 50) than the kill tiers, all read from
        // the separate bossesKilled counter.
        _awardList.Add(new Award
                        ( Language.Get("Boss killer")
                            , Language.Get( "Kill 5 bosses")
                            , 5
                            , statElem.bossesKilled));

        _awardList.Add(new Award
                        (   Language.Get("Boss terminator")
                            , Language.Get("Kill 10 bosses")
                            , 10
                            , statElem.bossesKilled));

        _awardList.Add(new Award
                        ( Language.Get("Boss anihilator")
                            , Language.Get("Kill 50 bosses")
                            , 50
                            , statElem.bossesKilled));

        _awardList.Add(new Award
                        ( Language.Get("Rookie")
                            , Language.Get("Fire gun 1k tims")
                            , 1000
                            , statElem.gunFired));
        _awardList.Add(new Award
                        ( Language.Get("Outlaw")
                            , Language.Get("Fire gun 5k times")
                            , 5000
                            , statElem.gunFired));
        _awardList.Add(new Award
                        ( Language.Get("Gunman")
                            , Language.Get("Fire gun 20k times")
                            , 20000
                            , statElem.gunFired));

        _awardList.Add(new Award
                        ( Language.Get("Aiming")
                            , Language.Get("Land 1k criticals")
                            , 1000
                            , statElem.critHits));

        _awardList.Add(new Award
                        ( Language.Get("Sharp eyes")
                            , Language.Get("Land 5k criticals")
                            , 5000
                            , statElem.critHits));

        _awardList.Add(new Award
                        ( Language.Get("Sharp Shooter")
                            , Language.Get("Land 10k criticals")
                            , 10000
                            , statElem.critHits));

        // These three entries share one headline; only their description and threshold tell them
        // apart in lists and share text.
        _awardList.Add(new Award
                        ( Language.Get("Special skills")
                            , Language.Get("Use 500 Specials")
                            , 500
                            , statElem.specialsUsed));

        _awardList.Add(new Award
                        ( Language.Get("Special skills")
                            , Language.Get("Use 1k Specials")
                            , 1000
                            , statElem.specialsUsed));

        _awardList.Add(new Award
                        ( Language.Get("Special skills")
                            , Language.Get("Use 5k Specials")
                            , 5000
                            , statElem.specialsUsed));

        _awardList.Add(new Award
                        ( Language.Get("Dino survivor")
                            , Language.Get("Win 50 rounds")
                            , 50
                            , statElem.levelsSucceeded));

        _awardList.Add(new Award
                        ( Language.Get("Dino dominator")
                            , Language.Get("Win 100 rounds")
                            , 100
                            , statElem.levelsSucceeded));

        _awardList.Add(new Award
                        ( Language.Get("Godlike")
                            , Language.Get("Win 200 rounds")
                            , 200
                            , statElem.levelsSucceeded));

        // The "eaten" awards count failed levels, so losing rounds also earns trophies.
        _awardList.Add(new Award
                        ( Language.Get("Dino food")
                            , Language.Get("Be eaten 20 times")
                            , 20
                            , statElem.levelsFailed));

        _awardList.Add(new Award
                        ( Language.Get("Dino burger")
                            , Language.Get("Be eaten 100 times")
                            , 100
                            , statElem.levelsFailed));

        _awardList.Add(new Award
                        ( Language.Get("Dino breakfast")
                            , Language.Get("Be eaten 200 times")
                            , 200
                            , statElem.levelsFailed));
    }
}
