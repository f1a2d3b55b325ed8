/*
 * Spawns the level's scheduled tutorials only when the replay count is zero or less. Start needs
 * setLevelLoader to have been called first; it gets the tutorial list and starts one timer per
 * non-null tutorial. Each timer counts only unpaused time, in 0.2 s steps, and then instantiates
 * the prefab indexed by the tutorial's id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialsBehaviour : MonobehaviourSingleton<MinionsBehaviour>
{
    protected List<Tutorial> _tutorials;
    public GameObject[] _tutorialsPrefabs;
    protected LevelLoader _levelLoader;

    public virtual void Start()
    {
        _tutorials = _levelLoader.GetTutorials();

        foreach (Tutorial tut in _tutorials)
        {
            if (tut != null && _levelLoader.GetReplayAmount() <= 0)
            {
                StartCoroutine(timedSpawn(tut));
            }
        }
    }

    public void setLevelLoader(LevelLoader levelLoader)
    {
        _levelLoader = levelLoader;
    }

    protected IEnumerator timedSpawn(Tutorial tut)
    {

        float passedTime = 0;

        do
        {
            // The loop runs at least once, so even a _time of zero or less waits one 0.2 s step.
            yield return new WaitForSeconds(0.2f);
            if (!MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
            {
                // Time only advances for steps that end unpaused, so time spent paused does not
                // count toward _time.
                passedTime += 0.2f;
            }
        } while (tut._time - passedTime > 0);


        Instantiate(_tutorialsPrefabs[tut._id]);
    }
}
