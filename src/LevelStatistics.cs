/*
 * Tracks one level's results and award counters in a LevelStatisticsElement owned by a singleton
 * and stored in PlayerPrefs as JSON. Init loads the stored element, or saves a fresh zeroed one
 * when nothing is stored. Start and GetLevelStatisticsElement run Init only while the element is
 * still null. The Inc and Set methods expect Init to have run and change memory only until
 * SaveStatistics is called.
 */
using UnityEngine;
using System;
using LitJson;

[Serializable]
public class LevelStatisticsElement {
    public int _kills_bonus_coins = 0;
    public int _kills_bonus_crystals = 0;

    public int _kills=0;
    public int _level=0;
    //::Teila life for defence - end result
    public float _life=0;

    //:: Compute life for defence - start for end score

    public float _startlife = 0;

    /// <summary>
    /// Set only through SetHasKilledSomething. No method here derives it from _kills.
    /// </summary>
    public bool _hasKilledSomething;

    //Award Parameters
    public int _killsBosses;
    public int _bullets;
    public int _specials;
    public int _crit;
}

public class LevelStatistics : MonobehaviourSingleton<LevelStatistics> {

    private LevelStatisticsElement _levelStatisticsElement;

    /// <summary>
    /// The whole element is stored as one JSON string under this key.
    /// </summary>
    private static string _playerPrefsKey = "DINODEFLEVELSTATISTICS";

    public void Start() {
        if(_levelStatisticsElement == null) {
            Init();
        }
    }

    public void Init() {
        string rawData = PlayerPrefs.GetString(_playerPrefsKey);

        _levelStatisticsElement = new LevelStatisticsElement();

        if(rawData != null && rawData != string.Empty)
        {
            _levelStatisticsElement =  JsonMapper.ToObject<LevelStatisticsElement>(rawData);
        } else {           
            // With no stored data, the zeroed element is written right away, so the key exists
            // afterwards.
            SaveStatistics();
        }

        // A null mapping result falls back to a zeroed element.
        if(_levelStatisticsElement == null) {
            _levelStatisticsElement = new LevelStatisticsElement();
        }
    }

    public void SaveStatistics() {
        string _strOutput = JsonMapper.ToJson(_levelStatisticsElement);
        LoggerManager.Info("Saving LevelSTatistics " +_strOutput);
        PlayerPrefs.SetString(_playerPrefsKey, _strOutput);
    }

    public LevelStatisticsElement GetLevelStatisticsElement() {
        if(_levelStatisticsElement == null) {
            Init();
        }
        return _levelStatisticsElement;
    }

    public void IncKills() {
        _levelStatisticsElement._kills++;
    }

    public void SetLife(float life) {
        // Negative values clamp to 0, so -12.5 is stored as 0. SetLifeinit clamps the same way.
        _levelStatisticsElement._life = Math.Max(life,0);
    }

    public void SetLifeinit(float lifeinit) {
        _levelStatisticsElement._startlife = Math.Max(lifeinit,0);
    }

    public void SetLevel(int level) {
        _levelStatisticsElement._level = level;
    }


    public void IncKillsCoins(int inc) {
        _levelStatisticsElement._kills_bonus_coins+=inc;
    }

    public void IncKillsCrystals(int inc) {
        _levelStatisticsElement._kills_bonus_crystals+=inc;
    }

    /// <summary>
    /// Swaps in a zeroed element without saving. The stored JSON keeps the old values until
    /// SaveStatistics runs.
    /// </summary>
    public void Reset() {
        _levelStatisticsElement = new LevelStatisticsElement();
    }

    public void SetHasKilledSomething(bool hasKilledSomething) {
        _levelStatisticsElement._hasKilledSomething = hasKilledSomething;
    }


    //Award Parameters for level end awards display

    public void IncKillsBoss() {
        // These award counters only ever go up until Reset.
        _levelStatisticsElement._killsBosses++;
    }
    public void incCritHits() {
        _levelStatisticsElement._crit++;
    }
    public void incGunFired() {
        _levelStatisticsElement._bullets++;
    }
    public void incSpecialUsed() {
        _levelStatisticsElement._specials++;
    }
}
