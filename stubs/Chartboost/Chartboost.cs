// Stand-in for the Chartboost SDK (ChartboostSDK: Chartboost, CBLocation, CBImpressionError): a rewarded video
// caches at once and plays to the end at once, reporting through the events.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {
	public enum CBLocation { ItemStore }
	public enum CBImpressionError { NoAdFound }

	public static class Chartboost {
		/// <summary>What a completed video rewards.</summary>
		public static int Reward = 25;
		public static int VideosShown;
		static readonly HashSet<CBLocation> _cached = new HashSet<CBLocation>();

		public static Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo;
		public static Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>A fresh device: nothing cached or shown, no listeners.</summary>
		public static void Reset() {
			Reward = 25;
			VideosShown = 0;
			_cached.Clear();
			didFailToLoadRewardedVideo = null;
			didDismissRewardedVideo = didCloseRewardedVideo = didClickRewardedVideo = didCacheRewardedVideo = null;
			didCompleteRewardedVideo = null;
		}

		public static void cacheRewardedVideo(CBLocation location) {
			_cached.Add(location);
			didCacheRewardedVideo?.Invoke(location);
		}
		public static bool hasRewardedVideo(CBLocation location) { return _cached.Contains(location); }
		public static void showRewardedVideo(CBLocation location) {
			if (!_cached.Remove(location)) {
				didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
				return;
			}
			VideosShown++;
			didCompleteRewardedVideo?.Invoke(location, Reward);
			didCloseRewardedVideo?.Invoke(location);
		}
	}
}
