/*
 * The game's side of the ad plug-ins, on the "PluginsController" object. There is no ad network
 * here. A rewarded video is asked of ChartboostAdAgent, which plays it to its end and raises its
 * events for GameOverController. An interstitial cannot be shown, and nothing is reported either:
 * GameOverController shows the reward offer and moves on to the tally (SlamKills) on any
 * interstitial event, so a "FailToLoadInterstitial" sent when the End screen opens would take
 * the offer away before the player could accept it. It also answers the native bridge's
 * OnLoadLevel (MessageSender) by loading that scene.
 */
using UnityEngine;

public class ChartboostController : MonoBehaviour
{
	private const string location = "Game Over";

	public void showInterstitial()
	{
	}

	public void ShowApplovinInterstitial()
	{
	}

	public void showRewardedVideo()
	{
		ChartboostAdAgent.ShowRewardedVideo(location);
	}

	void OnLoadLevel(string level)
	{
		Application.LoadLevel(level);
	}
}
