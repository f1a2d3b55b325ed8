/*
 * Holds one map level's id, names, state and prerequisite ids. EvaluateState updates the state
 * from the prerequisites, using the states that other settings hold at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class LevelMapSetting
{
    public int _id;

    public LevelMapSettingState _state;
    
    public string _name = String.Empty;
    
    public string _sceneName = String.Empty;

    public List<int> _neededLevels;

    public LevelMapSetting(int id, string name, string sceneName)
    {
        this._id = id;
        this._name = name;
        this._sceneName = sceneName;

        this._neededLevels = new List<int>();
    }

    public void AddNeededLevel(int needed)
    {
        this._neededLevels.Add(needed);
    }

    public void AddNeededLevels(List<int> needed)
    {
        this._neededLevels.AddRange(needed);
    }

    public void EvaluateState(List<LevelMapSetting> others)
    {
        // DONE is final and is never recomputed. A LOCKED level can become ACTIVE on a later
        // evaluation.
        if (this._state == LevelMapSettingState.DONE)
        {
            return;
        }

        foreach (var level in this._neededLevels)
        {
            // Each prerequisite id must exist in others, because First throws when no setting has
            // that id.
            var neededLevel = others.First(x => x._id == level);

            if (neededLevel._state != LevelMapSettingState.DONE)
            {
                LoggerManager.Info("Level needed not done: " + level);
                // The first unfinished prerequisite locks the level and ends the check, so later
                // prerequisites are not examined.
                this._state = LevelMapSettingState.LOCKED;
                return;
            }
        }

        LoggerManager.Info("Level is active!");
        // A level with no prerequisites, or whose prerequisites are all DONE, becomes ACTIVE.
        this._state = LevelMapSettingState.ACTIVE;
    }
}
