/*
 * Keeps lifetime play counters in a StatisticsElement owned by a singleton. Awake loads it from
 * one PlayerPrefs JSON string through Init. The inc methods change only the in-memory element, and
 * nothing is stored until SaveStatistics is called. GetStatisticsElement returns that same
 * instance, so changes made through it are also written on the next save.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// Public fields let LitJson map this class to and from JSON, so the field names are the stored
/// keys.
/// </summary>
[Serializable]
public class StatisticsElement {
    public int version;
    public int enemiesKilled = 0;
    public int bossesKilled = 0;
    public int specialsUsed = 0;
    public int gunFired = 0;
    public int critHits = 0;
    public int levelsSucceeded = 0;
    public int levelsFailed = 0;
    public int damageDealt = 0;
    public int totalCoins = 0;
    public int totalCrystals = 0;
    public int timePlayed = 0;
};



public class GlobalStatistics : MonobehaviourSingleton<GlobalStatistics> {

    /// <summary>
    /// The whole element is stored under this one PlayerPrefs key as a single JSON string.
    /// </summary>
    private static string _playerPrefsKey = "DINODEFGLOBALSTATISTICS";

	private Awards _awards;

    private StatisticsElement _statElement = new StatisticsElement();

	public override void Awake() {
        base.Awake();

        Init();
    }
	public void Start() {
	}

    public void Init() {
        string rawData = PlayerPrefs.GetString(_playerPrefsKey);

        StatisticsElement statElement = new StatisticsElement();

        // Missing or empty stored data leaves a freshly zeroed element in place and only logs the
        // fact.
        if(rawData != null && rawData != string.Empty)
        {
            statElement =  JsonMapper.ToObject<StatisticsElement>(rawData);
            
        } else {
           LoggerManager.Info("Init statistics playerprefs null");
        }

        // A null mapping result falls back to a zeroed element, so the inc methods always have an
        // object to change.
        if(statElement != null) {
            _statElement = statElement;
        } else {
            _statElement = new StatisticsElement();
        }

		//Load Awards
		_awards = new Awards();
    }

    public void SaveStatistics() {
        string _strOutput = JsonMapper.ToJson(_statElement);
        PlayerPrefs.SetString(_playerPrefsKey, _strOutput);
    }

    public int getEnemyKilled() {
        return _statElement.enemiesKilled;
    }

    public void incEnemyKilled() {
        _statElement.enemiesKilled++;
    }
    public void incBossKilled() {
        _statElement.bossesKilled++;
    }
    public void incGunFired() {
        _statElement.gunFired++;
    }
    public void incCritHits() {
        _statElement.critHits++;
    }
    public void incSpecialUsed() {
        _statElement.specialsUsed++;
    }
    public void incLevelSuccess() {
        _statElement.levelsSucceeded++;
    }
    public void incLevelFailed() {
        _statElement.levelsFailed++;
    }

    /// <summary>
    /// These add the given amount as is, so a negative argument lowers the total.
    /// </summary>
    public void incDamageDealt(int damageDealt) {
        _statElement.damageDealt += damageDealt;
    }
    public void incTotalCoins(int totalCoins) {
        _statElement.totalCoins += totalCoins;
    }
    public void incTotalCrystals(int totalCrystals) {
        _statElement.totalCrystals += totalCrystals;
    }
    public void incTimePlayed(int timePlayed) {
        _statElement.timePlayed += timePlayed;
    }

    public StatisticsElement GetStatisticsElement() {
        return _statElement;
    }
}
