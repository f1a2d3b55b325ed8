using UnityEngine;

public class NeverSleepManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate=25;
	}
}
