/*
 * Keeps a two-state toggle button in step with the Facebook login state and routes presses to
 * sign-in or a confirmed sign-out. Start triggers the shared SDK init, which FBInitGlobal runs
 * only once, and Update re-reads the login state every 0.2 seconds. A press while logged in shows
 * an Android alert and subscribes to its cancel and click events; whichever handler fires removes
 * both subscriptions, so the next press starts clean.
 */
using UnityEngine;
using Facebook;

public class FBButtonBehaviour : MonoBehaviour{

    /// <summary>
    /// State 0 means logged in and state 1 logged out, as SetStates applies them.
    /// </summary>
    public UIStateToggleBtn _gpgbutton;

    private float _counter;
    /// <summary>
    /// Polling interval in seconds between login-state checks.
    /// </summary>
    private float _time = 0.2f;
    private bool isInit;
	private string lastResponse = string.Empty;

	// Use this for initialization
	void Start () {

        FBInitGlobal.CallFBInit();
        SetStates();
        Debug.Log("statenum init: " + _gpgbutton.StateNum);
    }

    private void CallFBLogin()
    {
        FBInitGlobal.CallFBInit();
        FBInitGlobal.EnsureFbLoggedin();
    }

	/// <summary>
	/// Stores a readable outcome in lastResponse: an error first, then a cancelled login when no
	/// session exists, otherwise success.
	/// </summary>
	private void LoginCallback(FBResult result) 
	{
		if (result.Error != null)
		{
			lastResponse = "Error Response:\n" + result.Error;
        }
		else if (!FB.IsLoggedIn)
		{
			lastResponse = "Login cancelled by Player";
		}
		else 
		{
			lastResponse = "Login was successful!";
        }
    }

    private void CallFBLogout()
    {
        FB.Logout();
    }

    // Update is called once per frame
    void Update () {
        _counter += Time.deltaTime;
        // The counter restarts at 0 rather than subtracting the interval, so checks happen
        // slightly less often than every 0.2 seconds.
        if (_counter > _time)
        {
            SetStates();
            _counter = 0;
        }
    }

    private void SetStates()
    {
        // Only switches when the shown state disagrees with the login state, so the button is not
        // reset every check.
        if (FB.IsLoggedIn)
        {
            if (_gpgbutton.StateNum == 1)
            {
                _gpgbutton.SetToggleState(0);
            }
        }
        else
        {
            if (_gpgbutton.StateNum == 0)
            {
                _gpgbutton.SetToggleState(1);
            }
        }
    }

    public void OnFB()
    {
        // Offline presses only show a toast and never reach login or logout.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showToast(Language.Get("Not connected"), true);
            return;
        }
        Debug.Log("statenum: " + _gpgbutton.StateNum);

        if (FB.IsLoggedIn)
        {
            
            Debug.Log("fb button press signout");
            // Both handlers are added on each sign-out press and removed together in either
            // handler below.
            EtceteraAndroidManager.alertCancelledEvent += OnSignOutCancelled;
            EtceteraAndroidManager.alertButtonClickedEvent += OnSignOutDone;

            EtceteraAndroid.showAlert
            ( Language.Get("Facebook Login")
            , Language.Get("Do you really want to sign out?")
            , Language.Get("Yes"), Language.Get("No"));
        }
        else
        {
            Debug.Log("fb button press signin");
            CallFBLogin();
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
        // The clicked button's text is compared with the same localized "Yes" label shown in the
        // alert, so "No" leaves the session intact.
        if (param == Language.Get("Yes"))
        {
            CallFBLogout();
        }
    }
}
