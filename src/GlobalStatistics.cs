using UnityEngine;
using System;
using LitJson;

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

    private static string _playerPrefsKey = "DINODEFGLOBALSTATISTICS";

	private Awards _awards;

    private StatisticsElement _statElements = new StatisticsElement();

	public override void Awake() {
        base.Awake();

        Init();
    }
	public void Start() {
	}

    public void Init() {
        string rawData = PlayerPrefs.GetString(_playerPrefsKey);

        StatisticsElement statElement = new StatisticsElement();

        if(rawData != null && rawData != string.Empty)
        {
            statElement =  JsonMapper.ToObject<StatisticsElement>(rawData);
            
        } else {
           LoggerManager.Info("Init statistics playerprefs null");
        }

        if(statElement != null) {
            _statElements = statElement;
        } else {
            _statElements = new StatisticsElement();
        }

		//Load Awards
		_awards = new Awards();
    }

    public void SaveStatistics() {
        string _strOutput = JsonMapper.ToJson(_statElements);
        PlayerPrefs.SetString(_playerPrefsKey, _strOutput);
    }

    public int getEnemyKilled() {
        return _statElements.enemiesKilled;
    }

    public void incEnemyKilled() {
        _statElements.enemiesKilled++;
    }
    public void incBossKilled() {
        _statElements.bossesKilled++;
    }
    public void incGunFired() {
        _statElements.gunFired++;
    }
    public void incCritHits() {
        _statElements.critHits++;
    }
    public void incSpecialUsed() {
        _statElements.specialsUsed++;
    }
    public void incLevelSuccess() {
        _statElements.levelsSucceeded++;
    }
    public void incLevelFailed() {
        _statElements.levelsFailed++;
    }

    public void incDamageDealt(int damageDealt) {
        _statElements.damageDealt += damageDealt;
    }
    public void incTotalCoins(int totalCoins) {
        _statElements.totalCoins += totalCoins;
    }
    public void incTotalCrystals(int totalCrystals) {
        _statElements.totalCrystals += totalCrystals;
    }
    public void incTimePlayed(int timePlayed) {
        _statElements.timePlayed += timePlayed;
    }

    public StatisticsElement GetStatisticsElement() {
        return _statElements;
    }
}
