// Stand-in for Prime31 Play Game Services (PlayGameServices, GPGManager, GPGPlayerInfo, GPGScore, GPGToastPlacement):
// a local sign-in that keeps the signed-in state, achievements revealed, unlocked and incremented, leaderboard scores
// and the screens shown. The host sets Player and whether the person accepts the sign-in.
using System;
using System.Collections.Generic;

public enum GPGToastPlacement { Top, Bottom }

public class GPGPlayerInfo {
	public string playerId;
	public string name;
	public string avatarUrl;
}

public class GPGScore { }

public static class GPGManager {
	public static Action<string> authenticationSucceededEvent, authenticationFailedEvent;
	public static Action licenseCheckFailedEvent;
	public static Action<string> profileImageLoadedAtPathEvent;
	public static Action<string> finishedSharingEvent;
	public static Action userSignedOutEvent;
	public static Action<string> reloadDataForKeyFailedEvent, reloadDataForKeySucceededEvent;
	public static Action<string> loadCloudDataForKeyFailedEvent;
	public static Action<int, string> loadCloudDataForKeySucceededEvent;
	public static Action<string> updateCloudDataForKeyFailedEvent;
	public static Action<int, string> updateCloudDataForKeySucceededEvent;
	public static Action<string> clearCloudDataForKeyFailedEvent, clearCloudDataForKeySucceededEvent;
	public static Action<string> deleteCloudDataForKeyFailedEvent, deleteCloudDataForKeySucceededEvent;
	public static Action<string, string> unlockAchievementFailedEvent;
	public static Action<string, bool> unlockAchievementSucceededEvent;
	public static Action<string, string> incrementAchievementFailedEvent;
	public static Action<string, bool> incrementAchievementSucceededEvent;
	public static Action<string, string> revealAchievementFailedEvent;
	public static Action<string> revealAchievementSucceededEvent;
	public static Action<string, string> submitScoreFailedEvent;
	public static Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static Action<string, string> loadScoresFailedEvent;
	public static Action<List<GPGScore>> loadScoresSucceededEvent;
}

public static class PlayGameServices {
	/// <summary>The local player the sign-in gives; false in AcceptSignIn: the person declines.</summary>
	public static GPGPlayerInfo Player = new GPGPlayerInfo { playerId = "player-1", name = "Player" };
	public static bool AcceptSignIn = true;
	public static bool SignedIn;
	public static readonly HashSet<string> Revealed = new HashSet<string>();
	public static readonly HashSet<string> Unlocked = new HashSet<string>();
	public static readonly Dictionary<string, int> Increments = new Dictionary<string, int>();
	/// <summary>Best score per leaderboard.</summary>
	public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	/// <summary>Screens shown: "achievements", "leaderboards", "share: text url".</summary>
	public static readonly List<string> Shown = new List<string>();

	/// <summary>A fresh device: signed out, the default player, nothing unlocked, scored or shown.</summary>
	public static void Reset() {
		Player = new GPGPlayerInfo { playerId = "player-1", name = "Player" };
		AcceptSignIn = true;
		SignedIn = false;
		Revealed.Clear();
		Unlocked.Clear();
		Increments.Clear();
		Scores.Clear();
		Shown.Clear();
	}

	public static bool isSignedIn() { return SignedIn; }
	public static void authenticate() {
		SignedIn = AcceptSignIn;
		if (SignedIn) GPGManager.authenticationSucceededEvent?.Invoke(Player.playerId);
		else GPGManager.authenticationFailedEvent?.Invoke("Sign-in cancelled");
	}
	public static void signOut() {
		SignedIn = false;
		GPGManager.userSignedOutEvent?.Invoke();
	}
	public static GPGPlayerInfo getLocalPlayerInfo() { return SignedIn ? Player : new GPGPlayerInfo(); }
	public static void loadProfileImageForUri(string uri) { GPGManager.profileImageLoadedAtPathEvent?.Invoke(uri); }
	/// <summary>
	/// The placement and offset are ignored in this stub; the Prime31 plugin passes them on to
	/// position the achievement toast on screen.
	/// </summary>
	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }
	public static void reloadAchievementAndLeaderboardData() { }

	public static void unlockAchievement(string id, bool showsCompletionNotification) {
		if (!SignedIn) {
			GPGManager.unlockAchievementFailedEvent?.Invoke(id, "Not signed in");
			return;
		}
		bool newlyUnlocked = Unlocked.Add(id);
		GPGManager.unlockAchievementSucceededEvent?.Invoke(id, newlyUnlocked);
	}
	public static void revealAchievement(string id) {
		if (!SignedIn) {
			GPGManager.revealAchievementFailedEvent?.Invoke(id, "Not signed in");
			return;
		}
		Revealed.Add(id);
		GPGManager.revealAchievementSucceededEvent?.Invoke(id);
	}
	public static void incrementAchievement(string id, int numSteps) {
		if (!SignedIn) {
			GPGManager.incrementAchievementFailedEvent?.Invoke(id, "Not signed in");
			return;
		}
		Increments.TryGetValue(id, out int steps);
		Increments[id] = steps + numSteps;
		GPGManager.incrementAchievementSucceededEvent?.Invoke(id, false);
	}
	public static void submitScore(string leaderboardId, long score) {
		if (!SignedIn) {
			GPGManager.submitScoreFailedEvent?.Invoke(leaderboardId, "Not signed in");
			return;
		}
		Scores.TryGetValue(leaderboardId, out long best);
		Scores[leaderboardId] = Math.Max(best, score);
		GPGManager.submitScoreSucceededEvent?.Invoke(leaderboardId, new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "score", score } });
	}
	/// <summary>
	/// This stub only records the screen name in Shown and opens nothing, as showLeaderboards below
	/// does too; the plugin opens the Google Play Games achievements or leaderboards screen.
	/// </summary>
	public static void showAchievements() { Shown.Add("achievements"); }
	public static void showLeaderboards() { Shown.Add("leaderboards"); }
	public static void showShareDialog(string prefillText, string urlToShare) {
		Shown.Add("share: " + prefillText + " " + urlToShare);
		GPGManager.finishedSharingEvent?.Invoke(null);
	}
}
