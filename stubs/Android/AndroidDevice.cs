// Stand-in for the Android side: the game's Java class com.Rennetra.DinoDefender.PushNotification.UnityInterface
// (last-played time, reminder notification, permissions, share intents) and the player activity
// (com.unity3d.player.UnityPlayer.currentActivity). Install registers a fresh device under both Java class names.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AndroidDevice {
	public static AndroidDevice Current { get; private set; }
	/// <summary>When the game last told it was played; null: never.</summary>
	public DateTime? LastPlayed;
	public int NotificationsCancelled;
	/// <summary>Permissions asked: "init", "facebook", "google".</summary>
	public readonly HashSet<string> Permissions = new HashSet<string>();
	/// <summary>Share intents started: title, subject, content, stream URI.</summary>
	public readonly List<string[]> Shares = new List<string[]>();

#pragma warning disable CA2255
	[ModuleInitializer]
	internal static void Startup() { Install(); }

	public static AndroidDevice Install() {
		Current = new AndroidDevice();
		AndroidJavaObject.JavaClasses["com.unity3d.player.UnityPlayer"] = Current;
		AndroidJavaObject.JavaClasses["com.Rennetra.DinoDefender.PushNotification.UnityInterface"] = Current;
		return Current;
	}

	public object currentActivity { get { return this; } }

	public void updateJustPlayed(object activity) { LastPlayed = DateTime.UtcNow; }
	public void cancelNotification(object activity) { NotificationsCancelled++; }
	public long getMSSinceLastPlayed(object activity) { return LastPlayed == null ? 0 : (long) (DateTime.UtcNow - LastPlayed.Value).TotalMilliseconds; }
	public void shareStream(string title, string subject, string content, string extraStreamUri, object activity) {
		Shares.Add(new[] { title, subject, content, extraStreamUri });
	}
	public void initMyPermission(object activity) { Permissions.Add("init"); }
	public void myPermissionSignedInFB(object activity) { Permissions.Add("facebook"); }
	public void myPermissionSignedInGPG(object activity) { Permissions.Add("google"); }
}
