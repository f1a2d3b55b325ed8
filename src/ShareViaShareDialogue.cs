/*
 * Shares game progress either through a push-notification share call or a Facebook feed post, and
 * sends Facebook app requests that can pay gas. OnGetValuesAndShare lets a ShareDialogueI fill the
 * fields before OnShare. The level variants build the title and content from the player's level
 * and post to the feed. Request results are parsed in Callback, which counts ids not seen before
 * and passes that count to GiveShareReward.
 */
using UnityEngine;
using System.Security.Cryptography;
using LitJson;
using System;
using System.Reflection;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class ShareViaShareDialogue : MonoBehaviour {
	
	public ShareDialogueI _shareDialogueI;
	public bool IncludeFeedProperties;
	
	private	bool isInit=false;
	public AlertTextBehaviour _alertTextTimeReward;
	public PlayerSettingsManagerBehaviour _playerSettingsManager;
	public UpgradeSettingsBehaviour _upgradeSettingsBeh;
	
	public string _title = "Dino Defender: Bunker Battles";
	public string _subject = "My Progress";
	public string _content = "I defeated a lot of dinos and reached level ";
	
	public string FeedToId = "";
	public string FeedLinkAndroid = "https://play.google.com/store/apps/details?id=com.Rennetra.DinoDefender";
	public string FeedLinkIOS = "https://itunes.apple.com/de/app/dino-bunker-defense/id843254270";
	public string FeedLinkName = "Dino Defender: Bunker Battles";
	public string FeedLinkCaption = "Check out my new game!";
	public string FeedLinkDescription = "Level";
	public string FeedPicture = "";
	public string FeedMediaSource = "";
	public string FeedActionName = "";
	public string FeedActionLink = "";
	public string FeedReference = "";
	/// <summary>
	/// Passed to FB.Feed only when IncludeFeedProperties is set; otherwise null goes in its place.
	/// </summary>
	private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

	public string FriendSelectorTitle = "Dino Defender: Bunker Battles";
	public string FriendSelectorMessage = "Check out my new game!";
	public string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
	public string FriendSelectorData = "{}";
	public string FriendSelectorExcludeIds = "";
	public string FriendSelectorMax = "";

	private string lastResponse = "";
	
	public void Start()
	{
		FBInitGlobal.CallFBInit();
	}
	
	public void SetFields(string title, string subject, string content) {
		_title = title;
		_subject = subject;
		_content = content;
	}
	
	/// <summary>
	/// Builds the title from FriendSelectorTitle and appends the level to _content. Both are then
	/// run through Language.Get by Translate inside ShareGPG, which posts to the Facebook feed.
	/// </summary>
	public void OnGetValuesAndSharePlusLevel(int level) {
		_title = FriendSelectorTitle+": "+Language.Get("I reached level")+" "+level;
		_content += level;
		ShareGPG();
	}
	
	public void OnGetValuesAndSharePlusLevel() {
		int level = UpgradeHelper.GetPlayerSlotSettings()._level;
		OnGetValuesAndSharePlusLevel(level);
	}
	
	/// <summary>
	/// Translates in place, so afterwards the fields hold localized text instead of their keys.
	/// </summary>
	private void Translate () {
		_title = Language.Get(_title);
		_subject = Language.Get(_subject);
		_content = Language.Get(_content);
	}
	
	public void OnGetValuesAndShare() {
		_shareDialogueI.GetFields(this);		
		OnShare();
	}
	
	public void OnShare () {
		Translate();
		
		string iconUri = "http://savegames.example/dinodefender/icons/App_Icon_128x128.png";
		PushNotificationService.SendStartShare(_title, _subject, _content, iconUri);
	}

	public void ShareGPG()
	{
		Debug.Log("share gpg");
		Translate();
		ShareViaFB();
	}

	private void ShareViaFB()
	{		
		// Stops when the Facebook login helper reports no login.
		if (!FBInitGlobal.EnsureFbLoggedin("share")) return;
		
		Dictionary<string, string[]> FeedPropertiesInternal = null; 
		if (IncludeFeedProperties) {
			FeedPropertiesInternal = FeedProperties;
		}
		FB.Feed(
			FeedToId,
			FeedLinkAndroid,
			FeedLinkName,
			Language.Get(FeedLinkCaption),
			Language.Get(FeedLinkDescription)+" "+UpgradeHelper.GetPlayerSlotSettings()._level,
			"http://savegames.example/dinodefender/icons/App_Icon_128x128.png",
			FeedMediaSource,
			FeedActionName,
			FeedActionLink,
			FeedReference,
			FeedPropertiesInternal,
			Callback
		);
	}
	
	public void FriendInviteCreds() {
	Debug.Log("Friend Invite creds called");
		FriendInvite(true);
	}
	
	public void FriendInviteVoid() {
	Debug.Log("Friend Invite creds called");
		FriendInvite(false);
	}
	
	/// <summary>
	/// Checks connectivity and Facebook login first; a missing post permission is only logged. With
	/// credits, the result goes to Callback, which can pay a reward; otherwise it goes to
	/// CallbackVoid, which ignores it.
	/// </summary>
	public void FriendInvite(bool credits = false)
	{
		Debug.Log("Friend Invite called");

		if (Application.internetReachability == NetworkReachability.NotReachable)  {
			EtceteraAndroid.showToast(Language.Get("Not connected"), true);
			return;
		}
		
		if (!FBInitGlobal.EnsureFbLoggedin("invite")) return;
		
		if (!FBInitGlobal._postActionGranted) {
			Debug.Log("FB Post permission not granted share invite friends");
		}

		int maxFriends = 100;
		string[] excludeIds = FriendSelectorExcludeIds == "" ? null : FriendSelectorExcludeIds.Split(',');

		if (credits) {
		Debug.Log("credits true");
			FB.AppRequest(
				FriendSelectorMessage,
				null,
				"",
				null,
				null,
				"",
				FriendSelectorTitle,
				Callback
			);			
		} else {
			FB.AppRequest(
				FriendSelectorMessage,
				null,
				"",
				null,
				null,
				"",
				FriendSelectorTitle,
				CallbackVoid
			);
		}
	}
	
	private void CallbackVoid(FBResult result)
	{

	}
	
	/// <summary>
	/// Reads the "to" list of invited ids from the JSON result, and a result without that list pays
	/// nothing. Each id not yet present is stored in PlayerPrefs under its own value, so a friend
	/// counts only once across invites. For example, inviting A, B and C after A was already
	/// invited yields 2 new friends.
	/// </summary>
	private void Callback(FBResult result)
	{
		Debug.Log("invite result text:"+result.Text);
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		List<object> invitedFriends = new List<object>();
		object invited;
		if (dict != null && dict.TryGetValue("to", out invited))
		{
			invitedFriends = (List<object>)invited;
			Debug.Log("numinvitedFriends "+invitedFriends.Count);
			int newfriends = 0;
			foreach (string inviteId in invitedFriends) {
				if (!PlayerPrefs.HasKey(inviteId)) {
					newfriends++;
					Debug.Log("new friend id "+inviteId);
					PlayerPrefs.SetString(inviteId, inviteId);
				}
			}
			PlayerPrefs.Save();
			GiveShareReward(newfriends);
		}
	}
	
	/// <summary>
	/// Pays 5 gas per new friend, so 3 friends give 15. It adds the gas to the current slot, resets
	/// FBInitGlobal._daysSinceLastLogin and saves all slots. Zero or negative amounts do nothing.
	/// </summary>
	private void GiveShareReward(int amount) 
	{
        if (amount > 0) {
			int gasReceived = 5*amount;
			
			FBInitGlobal._daysSinceLastLogin = 0;
			
			//give credits!
            _alertTextTimeReward.ShowText(Language.Get("Received Coins for inviting friends:")+" "+gasReceived);
            UpgradeHelper.GetPlayerSlotSettings()._gas += gasReceived;
			_playerSettingsManager.SaveAllSlots();
        }
	}
}
