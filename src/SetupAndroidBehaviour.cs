/*
 * Locks the screen to landscape-left and disables portrait autorotation on wake.
 */
using UnityEngine;

public class SetupAndroidBehaviour : MonoBehaviour {

	void Awake () {
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation =  ScreenOrientation.LandscapeLeft;
	}
}
