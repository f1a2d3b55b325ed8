/*
 * Connects the game to Google Play Game Services through the Prime31 plugin. While enabled, the
 * component attaches a logging handler to each plugin event listed in OnEnable and removes the
 * same set in OnDisable; none of these handlers changes game state. Static methods, callable
 * without an instance, push per-level achievement increments and cumulative leaderboard scores,
 * prompt for sign-in with a native alert, and open the leaderboard, achievement and share screens.
 * Both push methods and both show methods check PlayGameServices.isSignedIn first.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Derives from the Prime31 MonoBehaviourGUI base; the logging handlers are attached only while the
/// component is enabled.
/// </summary>
public class GPGLevelBehaviour : MonoBehaviourGUI
{
	
	/// <summary>
	/// Runs the same subscription and connectivity check as OnEnable when called directly. Each
	/// call attaches every handler again, because += on an event does not skip a delegate already
	/// attached, and each OnDisable removes only one copy.
	/// </summary>
	public void OnStart()
	{
		OnEnable();
	}
	
	/// <summary>
	/// GPGManager events are reached through the type name, so they are static and hold a reference
	/// to this component for as long as a handler stays attached. Every += here has a matching -=
	/// in OnDisable, and any event added here must be added there as well.
	/// </summary>
	void OnEnable()
	{
		// Listen to all impoortant game events
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
		GPGManager.finishedSharingEvent += finishedSharingEvent;
		GPGManager.userSignedOutEvent += userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		
		// The offline check comes after subscribing and only shows a toast; it does not undo or
		// skip the subscriptions above.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraAndroid.showToast(Language.Get("You need to be online"), true);
	}
	
	
	/// <summary>
	/// Mirrors OnEnable line for line. Removing a delegate that was never added does nothing on a
	/// C# event, so disabling without an earlier enable raises no error.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}
	
	
	#region Event handlers
	
	/// <summary>
	/// Every handler in this region only writes to the Unity log. Results such as cloud data,
	/// unlocked achievements or loaded scores are not stored or acted on here.
	/// </summary>
	void authenticationSucceededEvent( string param )
	{
		Debug.Log( "authenticationSucceededEvent: " + param );
	}


	void authenticationFailedEvent( string error )
	{
		Debug.Log( "authenticationFailedEvent: " + error );
	}

	
	void licenseCheckFailedEvent()
	{
		Debug.Log( "licenseCheckFailedEvent" );
	}

	
	void profileImageLoadedAtPathEvent( string path )
	{
		Debug.Log( "profileImageLoadedAtPathEvent: " + path );
	}
	
	
	/// <summary>
	/// Concatenating a null string yields an empty one, so a null parameter logs the label with
	/// nothing after it.
	/// </summary>
	void finishedSharingEvent( string errorOrNull )
	{
		Debug.Log( "finishedSharingEvent. errorOrNull param: " + errorOrNull );
	}

	
	void userSignedOutEvent()
	{
		Debug.Log( "userSignedOutEvent" );
	}
	
	
	void reloadDataForKeyFailedEvent( string error )
	{
		Debug.Log( "reloadDataForKeyFailedEvent: " + error );
	}
	
	
	void reloadDataForKeySucceededEvent( string param )
	{
		Debug.Log( "reloadDataForKeySucceededEvent: " + param );
	}
	
	
	void loadCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "loadCloudDataForKeyFailedEvent: " + error );
	}
	
	
	/// <summary>
	/// The int key is received but not logged; only the data string reaches the log.
	/// </summary>
	void loadCloudDataForKeySucceededEvent( int key, string data )
	{
		Debug.Log( "loadCloudDataForKeySucceededEvent:" + data );
	}

	
	void updateCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "updateCloudDataForKeyFailedEvent: " + error );
	}

	
	void updateCloudDataForKeySucceededEvent( int key, string data )
	{
		Debug.Log( "updateCloudDataForKeySucceededEvent: " + data );
	}

	
	void clearCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "clearCloudDataForKeyFailedEvent: " + error );
	}

	
	void clearCloudDataForKeySucceededEvent( string param )
	{
		Debug.Log( "clearCloudDataForKeySucceededEvent: " + param );
	}

	
	void deleteCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "deleteCloudDataForKeyFailedEvent: " + error );
	}
	
	
	void deleteCloudDataForKeySucceededEvent( string param )
	{
		Debug.Log( "deleteCloudDataForKeySucceededEvent: " + param );
	}
	
	
	void unlockAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log( "unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}

	
	/// <summary>
	/// The bool is written into the log as True or False through its ToString.
	/// </summary>
	void unlockAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		Debug.Log( "unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}

	
	void incrementAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log( "incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}

	
	void incrementAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		Debug.Log( "incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}


	void revealAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log( "revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	

	void revealAchievementSucceededEvent( string achievementId )
	{
		Debug.Log( "revealAchievementSucceededEvent: " + achievementId );
	}

	
	void submitScoreFailedEvent( string leaderboardId, string error )
	{
		Debug.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	

	/// <summary>
	/// Utils.logObject dumps the full score report dictionary, which the Debug.Log line above
	/// leaves out.
	/// </summary>
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport )
	{
		Debug.Log( "submitScoreSucceededEvent" );
		Prime31.Utils.logObject( scoreReport );
	}
	
	
	void loadScoresFailedEvent( string leaderboardId, string error )
	{
		Debug.Log( "loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}


	void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		Debug.Log( "loadScoresSucceededEvent" );
		Prime31.Utils.logObject( scores );
	}

	#endregion
	
	/// <summary>
	/// Adds one finished level's counts to incremental achievements. Each of the nine stat groups
	/// sends the same amount to three achievement ids, 27 calls in all. For example, dinos = 5 adds
	/// 5 to each of the three ids under the dinos group. The early return means a signed-out
	/// player's level counts are dropped, not queued for later.
	/// </summary>
	public static void PushLevelSuccess( int dinos, int bosses, int bullets, int crit, int special, int progress, int eaten, int coins, int chemicals)
	{
		if(!PlayGameServices.isSignedIn())
			return;
		//dinos
		
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQAg", dinos);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQAw", dinos);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQBA", dinos);
		//bosses
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQBQ", bosses);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQBg", bosses);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQBw", bosses);
		//bullets
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQCQ", bullets);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQCg", bullets);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQCw", bullets);
		//kritische
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQDA", crit);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQDQ", crit);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQDg", crit);
		//super
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQDw", special);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQEA", special);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQEQ", special);
		//bij
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQEg", eaten);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQEw", eaten);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQFA", eaten);
		//lvl
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQFQ",progress);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQFg", progress);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQFw", progress);
		//coins
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQIw", coins);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQJA", coins);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQJQ", coins);
		//gas
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQJg", chemicals);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQJw", chemicals);
		PlayGameServices.incrementAchievement("CgkItLbkpNQEEAIQKA", chemicals);
	}
	
	/// <summary>
	/// Submits nine raw values, one per leaderboard id. GPGSaveLevel in StatisticsLoaderBehaviour
	/// passes the cumulative GlobalStatistics totals rather than one level's counts, so each
	/// leaderboard receives a running total.
	/// </summary>
	public static void PushLeaderboardSuccess( int dinos, int bosses, int bullets, int crit, int special, int progress, int eaten, int coins, int crystals )
	{
		if(!PlayGameServices.isSignedIn())
			return;
		
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQCA", dinos);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQGg", bosses);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQGw", bullets);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQHA", crit);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQHQ", special);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQHg", progress);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQHw", eaten);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQIQ", coins);
		PlayGameServices.submitScore("CgkItLbkpNQEEAIQIg", crystals);
	}
	
	/// <summary>
	/// Offers sign-in through a native two-button alert, but only when the player is signed out and
	/// the device has a connection; otherwise it returns without showing anything. Both static
	/// handlers are attached before the alert is shown, and whichever of them fires detaches both.
	/// </summary>
	public static void CheckSignedIn()
	{
		if(!PlayGameServices.isSignedIn() && Application.internetReachability != NetworkReachability.NotReachable)
		{
			// listen for the click event
			EtceteraAndroidManager.alertCancelledEvent += OnSignInCancelled;
			EtceteraAndroidManager.alertButtonClickedEvent += OnSignInDone;
			
			// show the alert
			EtceteraAndroid.showAlert(Language.Get("Google Play Game Services"), Language.Get ("Do you want to sign in to enable highscores and Trophies?"), Language.Get ("Yes"), Language.Get ("No" ));
		}
	} 
	
	/// <summary>
	/// Signs out only when a session exists, so calling it while signed out does nothing.
	/// </summary>
	public static void SignOut()
	{
		if(PlayGameServices.isSignedIn())
			PlayGameServices.signOut();
	}
	
	/// <summary>
	/// Cancelling the alert only detaches both handlers, so the next CheckSignedIn starts again
	/// with one subscription of each.
	/// </summary>
	private static void OnSignInCancelled()
	{
		EtceteraAndroidManager.alertCancelledEvent -= OnSignInCancelled;
		EtceteraAndroidManager.alertButtonClickedEvent -= OnSignInDone;
	}

	private static void OnSignInDone( string param )
	{
		// remove the handlers so we don't add multiple
		EtceteraAndroidManager.alertCancelledEvent -= OnSignInCancelled;
		EtceteraAndroidManager.alertButtonClickedEvent -= OnSignInDone;

		// The clicked button's label is compared with the same localized Yes string used to build
		// the alert, so the match holds in any language. Pressing No falls through, and the
		// handlers are already detached.
		if(param == Language.Get("Yes"))
		{
			PlayGameServices.authenticate();
			PushNotificationService.MyPermissionLoggedInGPG();
		}
		
	}
	
	/// <summary>
	/// Opening the screen needs a session. When signed out, this only triggers the sign-in prompt,
	/// and the player has to open leaderboards again after signing in. The offline toast does not
	/// return early: a signed-in offline player still reaches the reload and show calls. A
	/// signed-out offline player sees only the toast, because CheckSignedIn skips the alert when
	/// offline.
	/// </summary>
	public static void ShowLeaderboards()
	{
		Debug.Log("ShowLeaderboards");

		if(Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraAndroid.showToast(Language.Get("You need to be online"), true);

		if(!PlayGameServices.isSignedIn())
		{
			CheckSignedIn();

		}
		else
		{
			PlayGameServices.reloadAchievementAndLeaderboardData();
			PlayGameServices.showLeaderboards();

		}
	} 
	
	/// <summary>
	/// Same flow as ShowLeaderboards except that the log line follows the offline toast; the same
	/// offline and signed-out cases apply.
	/// </summary>
	public static void ShowAchievements()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraAndroid.showToast(Language.Get("You need to be online"), true);

		Debug.Log("ShowAchievements");

		if(!PlayGameServices.isSignedIn())
		{
			CheckSignedIn();
		}
		else
		{
			PlayGameServices.reloadAchievementAndLeaderboardData();
			PlayGameServices.showAchievements();
		}
	} 
	
	/// <summary>
	/// Opens the share dialog with a fixed message and store link. Unlike the other entry points,
	/// it checks neither sign-in nor connectivity first.
	/// </summary>
	public static void ShareGPG()
	{
		PlayGameServices.showShareDialog("Dinos are awesome!", "https://play.google.com/store/apps/details?id=com.Rennetra.DinoDefender");
	}
}
