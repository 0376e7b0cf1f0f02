/*
 * Completes once the player goes longer than the level's limit without receiving gold, since every
 * ReceiveGold event restarts the clock whatever the amount. Enable records the start time,
 * launches a polling coroutine and subscribes, and Disable unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class WhoNeedsMoney : Mission
{
	protected float timeStarted;
	public float[] maxSecs;

	public WhoNeedsMoney()
	{
		name = "Who Needs Money?";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-gold";
		maxSecs = new float[] { 30, 45, 60 };

		if (maxSecs.Length != this.maxLevel)
		{
			Debug.LogError("Maximum seconds array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<int>("ReceiveGold", OnReceiveGold);
	}

	public override void Enable()
	{
		base.Enable();
		this.timeStarted = Time.time;
		CoroutineManager.StartCoroutine(StartTimer());
		Messenger.AddListener<int>("ReceiveGold", OnReceiveGold);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Don't collect coins";
	}

	//Show mission progress
	public override string GetProgress()
	{
	   // The "N" format prints the elapsed seconds with the culture's default number of decimals.
	   return (Time.time - this.timeStarted).ToString("N") + "s out of " + maxSecs[levelAchieved] + "s";
	}

	protected virtual void OnReceiveGold(int goldAmount)
	{
	  this.timeStarted = Time.time;
	}

	protected IEnumerable StartTimer()
	{
	  while (this.enabled)
	  {
		// This is a strict greater-than, so level 0 needs more than 30 s to pass; the check runs
		// every quarter second while the mission is enabled.
		if (Time.time - this.timeStarted > maxSecs[this.levelAchieved])
		{
		  Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
		yield return new CoroutineManager.WaitForSeconds(0.25f);
	  }
	}
}
