// Stand-in for the Vungle SDK (VungleAndroid, VungleAndroidManager): after init a video is available at once,
// and playing it runs at once to the end (or to where the person closes it), reporting start, view and end through the manager's events.
using System;

public static class VungleAndroidManager {
	public static Action onAdStartEvent, onAdEndEvent;
	/// <summary>Milliseconds watched and the video's length.</summary>
	public static Action<double, double> onVideoViewEvent;
}

public static class VungleAndroid {
	/// <summary>Length of the stand-in video in milliseconds.</summary>
	public static double VideoLength = 15000;
	/// <summary>Milliseconds the person watches before closing the video; null: to the end.</summary>
	public static double? ClosedAfter;
	public static bool SoundEnabled = true;
	public static int AdsPlayed;
	static bool _available;

	/// <summary>A fresh device: not initialised, nothing played.</summary>
	public static void Reset() {
		_available = false;
		ClosedAfter = null;
		SoundEnabled = true;
		AdsPlayed = 0;
	}

	public static void init(string appId) { _available = true; }
	public static bool isVideoAvailable() { return _available; }
	public static void setSoundEnabled(bool isEnabled) { SoundEnabled = isEnabled; }
	public static void playIncentivizedAd(string user, bool showCloseButton) {
		if (!_available) return;
		AdsPlayed++;
		VungleAndroidManager.onAdStartEvent?.Invoke();
		VungleAndroidManager.onVideoViewEvent?.Invoke(Math.Min(ClosedAfter ?? VideoLength, VideoLength), VideoLength);
		VungleAndroidManager.onAdEndEvent?.Invoke();
	}
}
