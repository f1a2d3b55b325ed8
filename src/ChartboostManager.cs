/*
 * Polls the Chartboost SDK for a rewarded video at the item store, shows the video button once one
 * is available, and when the video completes credits the player's save slot once and shows a
 * thank-you alert. Start hides the button, asks the SDK to cache a video and subscribes to its
 * static rewarded-video events through OnEnable. OnDisable removes those handlers, and the
 * _isEnabled flag keeps either method from running twice. PlayAd locks the shop colliders, and the
 * dismiss, close, click and complete callbacks unlock them and request the next video.
 */
using System;
using UnityEngine;
using ChartboostSDK;

public class ChartboostManager : MonoBehaviour
{
	/// <summary>
	/// counter and counterReload hold the seconds since the last availability check and the last
	/// cache request; they are compared with rechecktime and recheckReload.
	/// </summary>
	float counter = 0;
	float counterReload = 0;
	float rechecktime = 0.6f;
	float recheckReload = 8.0f;
	private bool audioEnabled = false;
	/// <summary>
	/// While true, Update returns early, so neither the availability check nor the periodic cache
	/// request runs.
	/// </summary>
	private bool showingButton = false;
	
	public BoxCollider[] _buyButtons;
	public GameObject videoButton;
	public GameObject videoButtonBG;

	public int _coinsWorth = 25;
	/// <summary>
	/// Cleared by PlayAd and set by the first GiveCredits call, so one video pays out at most once.
	/// </summary>
	private bool _coinsGiven = false;
	
	public AlertTextBehaviour _alertTextThanks;

	public void Start(){
		videoButton.SetActive(false);
		Chartboost.cacheRewardedVideo(CBLocation.ItemStore);
		OnEnable();
	}
	
	private bool _videoIsCached = false;
	/// <summary>
	/// Called from Start as well as by Unity; the _isEnabled guard stops handlers being added
	/// twice, which would run each callback twice per event.
	/// </summary>
	private void OnEnable() {
		if(_isEnabled) return;
		_isEnabled = true;
		Debug.Log("OnEnable Chartboost");
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
	}
	
	public void OnDisable() {
		if(!_isEnabled) return;
		_isEnabled = false;
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
	}
	
	public void Update(){
		if(Application.loadedLevelName != "buyCreditsScene") {
		    Debug.Log("Chartboost update Application.loadedLevelName" + Application.loadedLevelName);
			DestroyImmediate(this);
			return;
		}
		
		if(showingButton){
			return;
		}
		
		counter += Time.deltaTime;
		
		if(counter >= rechecktime){
			counter = 0;
			// A successful check also zeroes counterReload, so no extra cache request follows.
			if (Chartboost.hasRewardedVideo(CBLocation.ItemStore)){
				counterReload = 0;
				ShowButton();
			}
		}
		
		counterReload += Time.deltaTime;
		// Example: at about 60 frames per second with no video available, availability is checked
		// about every 36 frames and a new cache is requested about every 480 frames.
		if(counterReload >= recheckReload){
			counterReload = 0;
			Debug.Log ("request chartboost video");
			Chartboost.cacheRewardedVideo(CBLocation.ItemStore);
		}
	}
	
	protected void ShowButton(){
		videoButton.SetActive(true);
		videoButtonBG.SetActive(false);
		showingButton = true;
	}

	protected void HideButton(){
		videoButton.SetActive(false);
		videoButtonBG.SetActive(true);
		showingButton = false;
	}
	
	public void PlayAd(){
		HideButton();
		DisableButtons();
		// Cleared before showing, so the completion callback for this video can grant coins.
		_coinsGiven = false;
		
		Chartboost.showRewardedVideo(CBLocation.ItemStore);
	}
	
	private void DisableButtons()
    {
		Debug.Log("chartboost disable buttons");
		foreach (var button in _buyButtons)
        {
			Debug.Log("chartboost disable buttons i");
			button.enabled = false;
		}
	}
	
	private void EnableButtons()
    {
		Debug.Log("chartboost enable buttons");
		foreach (var button in _buyButtons)
        {
			Debug.Log("chartboost enable buttons i");
			button.enabled = true;
		}	

		// Unlocking the shop also requests the next video, so the button can return later.
		Chartboost.cacheRewardedVideo(CBLocation.ItemStore);
	}
	
	private bool _isEnabled = false;
	
	#region RewardedVideo Delegates
	
	void didDisplayInterstitial(CBLocation location) {
		Debug.Log("didDisplayInterstitial: " + location);
	}
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		Debug.Log("chartboostdidFailToLoadRewardedVideo: " + String.Format("{0} at location {1}", error, location));
	}
	
	void didDismissRewardedVideo(CBLocation location) {
		Debug.Log("chartboostdidDismissRewardedVideo: " + location);
		EnableButtons();
	}
	
	void didCloseRewardedVideo(CBLocation location) {
		Debug.Log("chartboostdidCloseRewardedVideo: " + location);
		EnableButtons();
	}
	
	void didClickRewardedVideo(CBLocation location) {
		Debug.Log("chartboostdidClickRewardedVideo: " + location);
		EnableButtons();
	}
	
	void didCacheRewardedVideo(CBLocation location) {
		// Shows the button as soon as the SDK reports a cached video, without waiting for the next
		// poll.
		ShowButton();
		Debug.Log("chartboostdidCacheRewardedVideo: " + location);
	}
	
	bool shouldDisplayRewardedVideo(CBLocation location) {
		Debug.Log("shouldDisplayRewardedVideo: " + location);
		return true;
	}
	
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		Debug.Log(String.Format("chartboostdidCompleteRewardedVideo: reward {0} at location {1}", reward, location));
		Debug.Log("vungle Give Credits now");
		GiveCredits();
		EnableButtons();
	}
	
	void didDisplayRewardedVideo(CBLocation location) {
		Debug.Log("chartboostdidDisplayRewardedVideo: " + location);
		EnableButtons();
		Chartboost.cacheRewardedVideo(CBLocation.ItemStore);
	}
	
	#endregion

	protected void GiveCredits(){
		if(_coinsGiven){
			Debug.Log("chartboost coins given true");
			return;
		}
		// The flag is set before the scene check, so a completion received outside the shop scene
		// still uses up the single payout.
		_coinsGiven = true;

		if(Application.loadedLevelName != "buyCreditsScene") {
		    Debug.Log("chartboost wrong Application.loadedLevelName" + Application.loadedLevelName);
			return;
		}
		
		// Adds _coinsWorth coins to the current player slot and saves it; the thank-you text names the
		// same amount.
		UpgradeHelper.GetPlayerSlotSettings()._coins += _coinsWorth;
        UpgradeHelper.SaveSlot();
		
		// Restores the background and clears showingButton so that Update resumes polling.
		videoButton.SetActive(false);
		videoButtonBG.SetActive(true);
		showingButton = false;
		
		_alertTextThanks.ShowText(Language.Get("Thank you. You received") + " " + _coinsWorth + " " + Language.Get("Coins"));
	}
}
