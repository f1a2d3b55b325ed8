/*
 * Keeps a two-state toggle button in step with the Google Play Game Services sign-in and routes
 * presses to sign-in or a confirmed sign-out. Update re-reads the sign-in state every 0.2 seconds.
 * A press while signed in shows an Android alert whose cancel and click events are subscribed for
 * that one alert; sign-in and sign-out themselves are handed to GPGLevelBehaviour.
 */
using UnityEngine;

public class GPGButtonBehaviour : MonoBehaviour {

    /// <summary>
    /// State 0 means signed in and state 1 signed out, as SetStates applies them.
    /// </summary>
    public UIStateToggleBtn _gpgbutton;

    float _counter = 0;
    float _time = 0.2f;

	// Use this for initialization
	void Start () {
        SetStates();
        Debug.Log("statenum init: " + _gpgbutton.StateNum);
    }
	
	// Update is called once per frame
	void Update () {
        _counter += Time.deltaTime;
        // Checking every 0.2 seconds rather than every frame limits calls to the sign-in query.
        if (_counter > _time)
        {
            SetStates();
            _counter = 0;
        }
    }

    void SetStates()
    {
        // Only switches when the shown state disagrees with the sign-in state.
        if (PlayGameServices.isSignedIn())
        {
            if (_gpgbutton.StateNum == 1)
                _gpgbutton.SetToggleState(0);
        }
        else
        {
            if (_gpgbutton.StateNum == 0)
                _gpgbutton.SetToggleState(1);
        }
    }

    public void OnGpg()
    {
        Debug.Log("statenum: " + _gpgbutton.StateNum);
        // Offline presses only show a toast and return before any sign-in or sign-out call.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showToast(Language.Get("Not connected"), true);
            return;
        }
        if (PlayGameServices.isSignedIn())
        {
            Debug.Log("gpg button press signout");
            // Both handlers are added per press and removed together by whichever one fires first.
            EtceteraAndroidManager.alertCancelledEvent += OnSignOutCancelled;
            EtceteraAndroidManager.alertButtonClickedEvent += OnSignOutDone;

            EtceteraAndroid.showAlert(Language.Get("Google Play Game Services"), Language.Get("Do you really want to sign out?"), Language.Get("Yes"), Language.Get("No"));
        }
        else
        {
            Debug.Log("gpg button press signin");
            GPGLevelBehaviour.CheckSignedIn();
        }
    }

    void OnSignOutCancelled()
    {
        EtceteraAndroidManager.alertCancelledEvent -= OnSignOutCancelled;
        EtceteraAndroidManager.alertButtonClickedEvent -= OnSignOutDone;
    }

    void OnSignOutDone(string param)
    {
        EtceteraAndroidManager.alertCancelledEvent -= OnSignOutCancelled;
        EtceteraAndroidManager.alertButtonClickedEvent -= OnSignOutDone;
        // Matches the clicked button's text against the localized "Yes" label used in the alert;
        // any other answer keeps the player signed in.
        if (param == Language.Get("Yes"))
        {
            GPGLevelBehaviour.SignOut();
        }
    }
}
