/*
 * Spawns upgrade-screen tutorials for the current level. Start finds the scene's
 * UpgradeSettingsBehaviour, then handles each prefab whose _lvlToShow equals the current level
 * exactly and whose scene matches the loaded one. For each, it waits the prefab's timeout and
 * instantiates it, unless PlayerPrefs already holds 10 under the prefab's name.
 */
using UnityEngine;
using System.Collections;

public class TutorialsUpgradeBehaviour : MonoBehaviour
{
    public GameObject[] _tutorialsPrefabs; 

	// Use this for initialization
    void Start()
    {
        UpgradeSettingsBehaviour upgradeSettings = (UpgradeSettingsBehaviour)GameObject.FindObjectOfType(typeof(UpgradeSettingsBehaviour));
        // Without the settings object no tutorial is started.
        if (upgradeSettings == null)
        {
            LoggerManager.Error("Need PlayerSettingsManagerBehaviour in Scene!");
            return;
        }

        int curLevel = upgradeSettings.GetCurLevel();

        foreach (GameObject go in _tutorialsPrefabs)
        {
            Debug.Log("tutorials lvlname: " + Application.loadedLevelName);
            TutorialUpgradeBehaviour tut = go.transform.GetComponent<TutorialUpgradeBehaviour>();

            if (tut != null && tut._lvlToShow == curLevel && Application.loadedLevelName == tut._scene)
            {
                Debug.Log("!! starting coroutine ");
                StartCoroutine(timedSpawn(go, tut));
            }
        }
	}

    protected IEnumerator timedSpawn(GameObject go, TutorialUpgradeBehaviour tut)
    {   
        Debug.Log("Timed spawn for tut");
        yield return new WaitForSeconds(tut._timeout);

        // The flag is read after the wait and written only after instantiation, so leaving the
        // scene during the timeout leaves the tutorial unshown for next time.
        if (PlayerPrefs.GetInt(go.name) != 10)
        {
            Instantiate(go);

            PlayerPrefs.SetInt(go.name, 10);
        }
    }
}
