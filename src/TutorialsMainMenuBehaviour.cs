/*
 * Spawns main-menu tutorials that have not been marked as shown. InitTutorials runs only once per
 * component. For each prefab whose scene matches the loaded scene and whose level requirement is
 * met, it checks the PlayerPrefs flag stored under the prefab object's name. If the flag is not 1,
 * it sets the flag and instantiates the prefab after the prefab's timeout.
 */
using UnityEngine;
using System.Collections;

public class TutorialsMainMenuBehaviour : MonoBehaviour
{
    public GameObject[] _tutorialsPrefabs;
    protected bool _activated = false;

    void Start()
    {
    }

    public void InitTutorials()
    {
        if (_activated)
        {
            return;
        }

        foreach (GameObject go in _tutorialsPrefabs)
        {
            Debug.Log("tutorials lvlname: " + Application.loadedLevelName);
            TutorialUpgradeBehaviour tut = go.transform.GetComponent<TutorialUpgradeBehaviour>();

            if (getHasShown(tut) != 1 && Application.loadedLevelName == tut._scene && isRightLevel(tut))
            {
                Debug.Log("!! starting coroutine ");
                StartCoroutine(timedSpawn(go, tut));
            }
        }
        _activated = true;
    }

    protected bool isRightLevel(TutorialUpgradeBehaviour tut)
    {
        // A _lvlToShow of 0 always matches; otherwise the player level must reach it, so level 3
        // passes a requirement of 2.
        if (UpgradeHelper.GetPlayerSlotSettings()._level >= tut._lvlToShow || tut._lvlToShow == 0)
        {
            return true;
        }

        return false;
    }

    protected int getHasShown(TutorialUpgradeBehaviour tut)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a tutorial that has never been marked
        // counts as not shown.
        return PlayerPrefs.GetInt(tut.gameObject.name);
    }

    protected void setHasShown(TutorialUpgradeBehaviour tut)
    {
        PlayerPrefs.SetInt(tut.gameObject.name, 1);
    }

    protected IEnumerator timedSpawn(GameObject go, TutorialUpgradeBehaviour tut)
    {
        // The flag is set before the wait, so leaving the scene during the timeout still counts
        // the tutorial as shown.
        setHasShown(tut);

        Debug.Log("Timed spawn for tut");
        yield return new WaitForSeconds(tut._timeout);

        Instantiate(go);
    }
}
