/*
 * Counts kills as a chain that must fit inside a time window starting at the chain's first kill,
 * and a kill after the window starts a new chain at 1. Kills inside the window go to Destroyer's
 * handler, and maxKills sets the target for each level.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TimedDestroy : Destroyer
{
	protected float lastKill;
	public float[] killInterval;

	public TimedDestroy()
	{
		name = "Fast Destroyer";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-timer";
		maxKills = new int[] { 3, 5, 7 };
		killInterval = new float[] { 5.0f, 10.0f, 15.0f};

		if (maxKills.Length != this.maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Enable()
	{
		// Set before base.Enable; a value of 0 means no chain has started yet.
		this.lastKill = 0.0f;
		base.Enable();
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Destroy any enemies within " + killInterval[levelAchieved] + " seconds";
	}

	//Show mission progress
	public override string GetProgress()
	{
		float timeDistance;

		if (this.killCount == 0)
		{
			timeDistance = this.killInterval[levelAchieved];
		}
		else
		{
			// Shows the time left in the window, or the full interval once the window has run out.
			if (this.killInterval[levelAchieved] - (Time.time - this.lastKill) > 0)
			{
				timeDistance = this.killInterval[levelAchieved] - (Time.time - this.lastKill);
			}
			else
			{
				timeDistance = this.killInterval[levelAchieved];
			}
		}

		return this.killCount.ToString() + " out of " + maxKills[levelAchieved] + " killed. " + timeDistance.ToString("N1") + "s left";
	}

	protected override void OnEnemyDie(GameObject enemyObj)
	{
		if (this.lastKill == 0.0f)
		{
			this.killCount = 1;
			this.lastKill = Time.time;
		}
		else
		{
			// In-window kills do not move lastKill; with a 5 s window starting at t=10, a kill at
			// 14 counts and a kill at 16 restarts the chain.
			if (Time.time < this.lastKill + killInterval[levelAchieved])
			{
				base.OnEnemyDie(enemyObj);
			}
			else
			{
				this.killCount = 1;
				this.lastKill = Time.time;
			}
		}
	}
}
