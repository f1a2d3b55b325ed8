/*
 * Shows a share-for-coins overlay at most once per level run and hides it for good once the player
 * opts out or shares. Awake reads the stored overlay state from PlayerPrefs, and the button
 * handlers write a new state and deactivate the object. A share result comes back through
 * Callback, which gives coins only when there is no error and the response does not mention
 * cancellation.
 */
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class FacebookShareForCreditsBehaviour : MonoBehaviour
{
    public enum OverlayState
    {
        NOT_SHOWN, //0
        SHOW_NEXT_TIME, // 1
        SHOW_NEVER, // 2
        DONE // 3
    };
    public SpriteText _coinsText;
    public bool IncludeFeedProperties;
    private const string SHOW_OVERLAY_MENU = "SHOW_OVERLAY_MENU";
    private static bool _shownThisLevel = false;
    public int _coinsToGet = 100;
    public string FeedToId = string.Empty;
    public string FeedLinkAndroid = "https://play.google.com/store/apps/details?id=com.Rennetra.DinoDefender";
    public string FeedLinkIOS = "https://itunes.apple.com/de/app/dino-bunker-defense/id843254270";
    public string FeedLinkName = "Dino Defender: Bunker Battles";
    public string FeedLinkCaption = "Check out my new game!";
    public string FeedLinkDescription = "Level";
    public string FeedPicture = string.Empty;
    public string FeedMediaSource = string.Empty;
    public string FeedActionName = string.Empty;
    public string FeedActionLink = string.Empty;
    public string FeedReference = string.Empty;
    private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
    private string lastResponse = string.Empty;

    private bool isInit;

    public void Awake()
    {
        // A missing key reads as 0, which is NOT_SHOWN, so a first run shows the overlay;
        // SHOW_NEXT_TIME also leaves it visible.
        OverlayState showOverlay = (OverlayState)PlayerPrefs.GetInt(SHOW_OVERLAY_MENU, (int)OverlayState.NOT_SHOWN);
        if (showOverlay == OverlayState.SHOW_NEVER || showOverlay == OverlayState.DONE || _shownThisLevel)
        {
            gameObject.SetActive(false);
        }
        // This flag is static and is set even when the overlay is hidden, and no code here resets
        // it, so every later instance in the same run deactivates itself.
        _shownThisLevel = true;
    }

    public void OnShowNextTime()
    {
        PlayerPrefs.SetInt(SHOW_OVERLAY_MENU, (int)OverlayState.SHOW_NEXT_TIME);
        gameObject.SetActive(false);
    }

    public void OnShowNever()
    {
        PlayerPrefs.SetInt(SHOW_OVERLAY_MENU, (int)OverlayState.SHOW_NEVER);
        gameObject.SetActive(false);
    }

    public bool EnsureFbLoggedin()
    {
        // When the player is not logged in, login is started and false comes back at once, with no
        // signal when login finishes.
        if (!FB.IsLoggedIn)
        {
            FBInitGlobal.EnsureFbLoggedin(string.Empty);
            return false;
        }

        return true;
    }

    public void OnShareToFacebook()
    {
        LoggerManager.Info("Sharing to facebook");
        if (!EnsureFbLoggedin())
            return;
        Dictionary<string, string[]> feedProperties = null;
        if (IncludeFeedProperties)
            feedProperties = FeedProperties;

        // The Android store link is sent on every platform. The description is the localized
        // prefix, a space and the current level, so level 7 gives "Level 7" when there is no
        // translation.
        FB.Feed(FeedToId, FeedLinkAndroid, FeedLinkName, Language.Get(FeedLinkCaption), Language.Get(FeedLinkDescription) + " " + UpgradeHelper.GetPlayerSlotSettings()._level, "http://media.example/dinodefender/icons/App_Icon_128x128.png", FeedMediaSource, FeedActionName, FeedActionLink, FeedReference, feedProperties, Callback);
    }

    private void Callback(FBResult result)
    {
      if (result.Error != null)
      {
        OnFacebookFailed();
        return;
      }

      // A cancelled share leaves the overlay open and the stored state unchanged.
      if (!result.Text.Contains("cancelled"))
        OnFacebookCompleted();
    }

    public void OnFacebookCompleted()
    {
        LoggerManager.Info("OnFacebookCompleted!, getting " + _coinsToGet + " coins");
        // Storing SHOW_NEVER means Awake hides the overlay in every later session.
        PlayerPrefs.SetInt(SHOW_OVERLAY_MENU,(int)OverlayState.SHOW_NEVER);
        UpgradeHelper.GetPlayerSlotSettings()._coins += _coinsToGet;
        _coinsText.Text = UpgradeHelper.GetPlayerSlotSettings()._coins.ToString();
        UpgradeHelper.SaveSlot();//write new coin values to config
        gameObject.SetActive(false);
    }

    public void OnFacebookFailed()
    {
        LoggerManager.Info("OnFacebookFailed!");
        gameObject.SetActive(false);
    }
}
