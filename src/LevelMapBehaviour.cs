/*
 * Builds the level map on scene start. It collects every level node in the scene, evaluates each
 * configured level's lock state, and files each level into the node that lists its id. Once every
 * level is filed, it refreshes each node's appearance and hands the levels to the line drawer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelMapBehaviour : MonoBehaviour
{
    public List<LevelMapSetting> _levels;
    
    private List<LevelNodeBehaviour> _levelNodes;

    private LevelMapLinesBehaviour _lines;
    
    public void Awake()
    {
        _lines = this.GetComponent<LevelMapLinesBehaviour>();
    }

	// Use this for initialization
	public void Start ()
	{
	    _levelNodes = new List<LevelNodeBehaviour>();

        foreach (var levelNode in FindObjectsOfType(typeof(LevelNodeBehaviour)))
        {
            _levelNodes.Add((LevelNodeBehaviour) levelNode);
        }

        LoggerManager.Info("Searching " + _levels.OrderBy(x => x._id).Count() + " levels");

	    // Levels are evaluated in ascending id order. A prerequisite with a lower id is therefore
	    // already evaluated when a later level checks it. A prerequisite with a higher id is read
	    // in its serialized state.
	    foreach (var level in _levels.OrderBy(x => x._id))
	    {
            var levelNode = _levelNodes.FirstOrDefault(x => x._levelIds.Contains(level._id));

	        // A level with no node is skipped before EvaluateState, so its state stays as
	        // serialized.
	        if (levelNode == null)
	        {
                LoggerManager.Warning("LevelNode for Level" + level._id + " not found!");

                continue;
	        }

            LoggerManager.Info("LevelNode found, evaluting");

            level.EvaluateState(_levels);

            // Levels are keyed by id, so one node can hold several levels.
            levelNode._levelInfos[level._id] = level;
	    }

	    // Initialize runs only after every level has been filed, so each node sees all of its
	    // levels.
	    foreach (var levelNode in _levelNodes)
	    {
	        levelNode.Initialize();
	    }

	    _lines.SetupLines(_levels);
	}
}
