using UnityEngine;

public class FlurryInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
        FlurryAndroid.onStartSession("<FLURRY_API_KEY>", true, false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
