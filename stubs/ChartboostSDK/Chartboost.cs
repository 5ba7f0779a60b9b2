// Stand-in for the Chartboost ad SDK: no ad network is called; a shown ad is printed.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBLocation
	{
		Default,
		Startup,
		Pause,
		GameOver
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		static readonly List<CBLocation> rewardedVideos = new List<CBLocation>();

		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("ad: interstitial " + location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			if (!rewardedVideos.Contains(location))
			{
				rewardedVideos.Add(location);
			}
			if (didCacheRewardedVideo != null)
			{
				didCacheRewardedVideo(location);
			}
		}

		// Plays only a video cached at that location, and uses the cache up.
		public static void showRewardedVideo(CBLocation location)
		{
			if (rewardedVideos.Remove(location))
			{
				Console.WriteLine("ad: rewarded video " + location);
				if (didCompleteRewardedVideo != null)
				{
					didCompleteRewardedVideo(location, 1);
				}
			}
		}
	}
}
