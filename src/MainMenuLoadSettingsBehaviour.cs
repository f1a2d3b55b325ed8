/*
 * In debug builds, reloads level and balance data from Google Docs once per app run when the
 * preference allows it.
 */
using UnityEngine;

/// <summary>
/// Script for Loading Settings on a per-scene basis, harhar
/// </summary>
public class MainMenuLoadSettingsBehaviour : MonoBehaviour
{
    private static bool _settingsLoaded = false;

	public void Start()
	{
	    // The preference defaults to 1, so an unset key means sync. The static flag stops later
	    // scenes from loading again.
	    if (!_settingsLoaded && GardaDexDebugSettings._isDebug && PlayerPrefs.GetInt("SYNCHRONIZE_TO_GOOGLE_DOCS_ON_STARTUP", 1) == 1)
	    {
	        _settingsLoaded = true;

	        EtceteraAndroid.showToast("Loading Levels from Google Docs", false);

	        GoogleLevelManager.LoadGoogleDocs(true);

	        EtceteraAndroid.showToast("Loading Balance Settings from Google Docs", false);

	        BalanceManager.LoadGoogleDocs(true);
	    } 
	}
}
