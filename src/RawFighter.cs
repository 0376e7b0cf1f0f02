/*
 * Completes once the player goes longer than the level's time limit without a StopMegaBomb or
 * StopFlare message, since either one restarts the clock. Enable records the start time, launches
 * a polling coroutine and subscribes, and Disable unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class RawFighter : Mission
{
	protected float timeStarted;
	public float[] maxSecs;

	public RawFighter()
	{
		name = "Raw Fighter";
		difficulty = 2;
		medalReward = 2;
		maxLevel = 3;
		iconFilename = "icon-misson-survival";
		// Each limit is in seconds per level; for example, level 1 needs more than 300 s without a
		// reset.
		maxSecs = new float[] { 120, 300, 600 };

		if (maxSecs.Length != this.maxLevel)
		{
			Debug.LogError("Maximum seconds array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener("StopMegaBomb", OnUsePowerup);
		Messenger.RemoveListener("StopFlare", OnUsePowerup);
	}

	public override void Enable()
	{
		base.Enable();
		this.timeStarted = Time.time;
		CoroutineManager.StartCoroutine(StartTimer());
		Messenger.AddListener("StopMegaBomb", OnUsePowerup);
		Messenger.AddListener("StopFlare", OnUsePowerup);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Survive without using any Consumables";
	}

	//Show mission progress
	public override string GetProgress()
	{
	   return (Time.time - this.timeStarted).ToString("N") + "s out of " + maxSecs[levelAchieved] + "s";
	}

	protected virtual void OnUsePowerup()
	{
	  // The clock restarts rather than failing the mission, so the player can try again in the
	  // same run.
	  this.timeStarted = Time.time;
	}

	protected IEnumerable StartTimer()
	{
	  // Checks four times a second until the mission is disabled.
	  while (this.enabled)
	  {
		if (Time.time - this.timeStarted > maxSecs[this.levelAchieved])
		{
		  Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
		yield return new CoroutineManager.WaitForSeconds(0.25f);
	  }
	}
}
