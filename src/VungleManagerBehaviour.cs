/*
 * Shows a rewarded-video button on the coin shop once the Vungle SDK reports a video is ready,
 * plays the ad on tap, and grants coins when the SDK's view event says it was watched almost to
 * the end. Update polls for a video until the button appears. PlayAd hides the button and clears
 * the grant flag. The view callback then calls GiveCredits, which grants at most once per play and
 * restores the button background.
 */
using UnityEngine;

public class VungleManagerBehaviour : MonoBehaviour {
	
	private float counter;
	private float rechecktime=.6f;
	
	private float counterReload;
	private float recheckReload=8f;
	
	private bool audioEnabled;
	
	private bool showingButton;	
	
	public GameObject vungleButton;
	public GameObject vungleButtonBG;
	
	public int _coinsWorth = 25;
	private bool _coinsGiven=false;
	
	public AlertTextBehaviour _alertTextThanks;
	
	private bool _videoIsCached=false;
	
	private bool _isEnabled=false;	
	
	public void Start ()
	{
		vungleButton.SetActive(false);
		
		
		VungleAndroid.init("YOUR_VUNGLE_APP_ID");
		
		// Start calls OnEnable itself; the _isEnabled guard stops the SDK handlers being
		// subscribed a second time when Unity also calls OnEnable.
		OnEnable();
	}
	
	public void Update ()
	{
		if(Application.loadedLevelName!="buyCreditsScene")
		{
			Debug.Log ("vungle update Application.loadedLevelName"+Application.loadedLevelName);
			DestroyImmediate(this);
			return;
		}
		// Polling pauses while the button is visible; HideButton or GiveCredits clears
		// showingButton so polling resumes.
		if(showingButton)
			return;
			
		
		counter+=Time.deltaTime;
		// At 60 fps this checks availability about every 36 frames rather than every frame.
		if(counter>=rechecktime)
		{
			counter=0;
			
			if( VungleAndroid.isVideoAvailable() ||  _videoIsCached)
			{
				counterReload=0;
				ShowButton();
				
				Debug.Log ("Vungle vid available available upgrade");
			}
			else
			{
				
				Debug.Log ("Vungle vid not available upgrade");
				
			}
		}
		
		counterReload+=Time.deltaTime;
		if(counterReload>=recheckReload)
		{
			counterReload=0;
			
			Debug.Log ("reinit vungle");
			
		}
		
		
		
		
		
	}
	protected void ShowButton()
	{
		vungleButton.SetActive(true);
		vungleButtonBG.SetActive(false);
		showingButton=true;
		
	}
	
	protected void HideButton()
	{
		vungleButton.SetActive(false);
		vungleButtonBG.SetActive(true);
		showingButton=false;
	}
	
	public void PlayAd()
	{
	
	
		// Ad audio is muted if either the music or the sound volume is stored as _VOLOFF; a
		// missing key also counts as off through the GetFloat default.
		if(CheckEnableSound())
			VungleAndroid.setSoundEnabled(true);
		else
			VungleAndroid.setSoundEnabled(false);
			
	
		
		
		HideButton();
		// Resetting the flag permits exactly one grant for the ad that is about to play.
		_coinsGiven=false;		
		
		VungleAndroid.playIncentivizedAd (FBInitGlobal._username, false);
	}
	
	
	public bool CheckEnableSound()
	{
	
		if (PlayerPrefs.GetFloat ("_musicVolume", VolumeControllerBehaviour._VOLOFF) == VolumeControllerBehaviour._VOLOFF
			|| PlayerPrefs.GetFloat ("_soundVolume", VolumeControllerBehaviour._VOLOFF) == VolumeControllerBehaviour._VOLOFF) 
			{
				return false;
			}
		else
			return true;
			
		
	}
	
	private void OnEnable()
	{
		if (_isEnabled)
			return;
		
		_isEnabled = true;
		
		Debug.Log("OnEnable Vungle");
		
		VungleAndroidManager.onAdStartEvent += onVungleAdStartEvent;
		VungleAndroidManager.onAdEndEvent += onVungleAdEndEvent;
		VungleAndroidManager.onVideoViewEvent += onVungleViewEvent;
	}
	
	
	public void OnDisable ()
	{
		if (!_isEnabled)
			return;
		
		_isEnabled = false;
		
		VungleAndroidManager.onAdStartEvent -= onVungleAdStartEvent;
		VungleAndroidManager.onAdEndEvent -= onVungleAdEndEvent;
		VungleAndroidManager.onVideoViewEvent -= onVungleViewEvent;
	}
	
	private void onVungleAdCachedEvent ()
	{
		Debug.Log ("onVungleAdCachedEvent");
	}
	
	private void onVungleAdStartEvent ()
	{
		Debug.Log ("onVungleAdStartEvent");
	}
	
	private void onVungleAdEndEvent ()
	{
		Debug.Log ("onVungleAdEndEvent");
	}
	
	private void onVungleViewEvent ( double watched, double length)
	{
		Debug.Log ("onVungleViewEvent. watched: " + watched + ", length: " + length);
		
		// receive credits even if not done, within a tolerance of 500
		if(watched+500d>=length)
		{
			Debug.Log ("vungle Give Credits now");
			GiveCredits();
		}
	}
	
	protected void GiveCredits()
	{
		// Stops a repeated view event from granting twice for the same play.
		if(_coinsGiven)
		{
			Debug.Log ("vungle coins given true");
			return;
		}
		_coinsGiven=true;
		
		// The flag is already set, so a view event arriving outside the shop scene uses up this
		// play's grant.
		if(Application.loadedLevelName!="buyCreditsScene")
		{
			Debug.Log ("vungle wrong Application.loadedLevelName"+Application.loadedLevelName);
			return;
		}
		
		// Coins go to the current save slot, and the slot is saved at once.
		UpgradeHelper.GetPlayerSlotSettings()._coins+=_coinsWorth;
		UpgradeHelper.SaveSlot();
		
		vungleButton.SetActive(false);
		vungleButtonBG.SetActive(true);
		showingButton=false;
			
		_alertTextThanks.ShowText(Language.Get("Thank you. You received")+" "+_coinsWorth+" "+Language.Get("Coins"));
		
	}
		
}
