/*
 * Stands in for the ad SDK hooks the game names: ChartboostAdAgent's rewarded-video events and
 * AppLovin. There is no ad network here: no interstitial is ever preloaded, and a rewarded video
 * shown through ShowRewardedVideo plays to its end at once.
 */
using System;
using UnityEngine;

public static class ChartboostAdAgent {
	// The ad network would raise these three; there is none here.
#pragma warning disable 0067
	public static event Action<string> OnReceiveAdRewardedVideo;
	public static event Action<string, string> OnFailedToReceiveAdRewardedVideo;
	public static event Action<string> OnDismissScreenRewardedVideo;
#pragma warning restore 0067
	public static event Action<string, int> OnAdRewardedVideoCompleted;

	// For the game's ChartboostController: the video is watched to its end and earns its reward.
	public static void ShowRewardedVideo(string location){
		Debug.Log("Ads: rewarded video \"" + location + "\" played to its end");
		if(OnAdRewardedVideoCompleted != null){
			OnAdRewardedVideoCompleted(location, 1);
		}
	}
}

public class AppLovin {
	public static bool HasPreloadedInterstitial(){
		return false;
	}
}
