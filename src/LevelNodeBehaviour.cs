/*
 * Shows a map node's combined state by playing one of three animations on its sprite. The level
 * map fills _levelInfos before calling Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelNodeBehaviour : MonoBehaviour
{
    public List<int> _levelIds;

    public Dictionary<int, LevelMapSetting> _levelInfos = new Dictionary<int, LevelMapSetting>();

    // LevelNodeButton
    private PackedSprite _nodeButton;

	public void Awake () 
    {
	    _nodeButton = this.GetComponent<PackedSprite>();
	}
	
	// Use this for initialization
    public void Start()
    {

    }

    public void Initialize()
    {
        // Precedence is ACTIVE over DONE over LOCKED. For example, {1: DONE, 2: LOCKED} shows
        // "done", while {1: DONE, 2: ACTIVE} shows "active" whatever the order. A node with no
        // levels stays LOCKED.
        LevelMapSettingState state = LevelMapSettingState.LOCKED;
        foreach (var levelInfo in _levelInfos)
        {
            if (levelInfo.Value._state == LevelMapSettingState.ACTIVE)
            {
                state = LevelMapSettingState.ACTIVE;
            }
            else if (state == LevelMapSettingState.LOCKED && levelInfo.Value._state == LevelMapSettingState.DONE)
            {
                state = LevelMapSettingState.DONE;
            }
        }

        switch (state)
        {
            case LevelMapSettingState.LOCKED:
                _nodeButton.PlayAnim("locked");
                break;
            case LevelMapSettingState.ACTIVE:
                _nodeButton.PlayAnim("active");
                break;
            case LevelMapSettingState.DONE:
                _nodeButton.PlayAnim("done");
                break;
        }
    }
}
