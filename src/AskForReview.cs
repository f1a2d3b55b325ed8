/*
 * Shows the Etcetera Android review prompt once at start, with a localized title and message.
 */
using UnityEngine;

public class AskForReview : MonoBehaviour {

	// Use this for initialization
	void Start () {
        EtceteraAndroid.askForReview(2, 2, 100, Language.Get("Please review"), Language.Get("Do you want to rate this game?"), false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
