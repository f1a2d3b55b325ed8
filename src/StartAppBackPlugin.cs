/*
 * Loads a StartApp ad at start and quits the app on back-key release unless the ad SDK reports it
 * handled the key.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {
	void Start () {
		StartApp.StartAppWrapper.loadAd();
	}
	
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			if(!StartApp.StartAppWrapper.onBackPressed(gameObject.name)) {
				exit();
			}
		}
	}
	
	void exit() {
		Application.Quit();
	}
}
