/*
 * Tracks turret destruction on a BossHorton boss and broadcasts MissionAccomplished when all its
 * turrets fall within maxTime seconds of the first turret kill. BossSpawn stores the boss
 * component, BossPartDie counts turrets, and BossDie clears the stored boss. Enable resets this
 * state and subscribes, and Disable unsubscribes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TurretBlaster : Mission
{
	protected float startTime;
	protected int killCount;
	protected BossHorton bossData;
	public float maxTime;
	protected bool bossPresent;

	public TurretBlaster()
	{
		name = "Turret Blaster";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 1;
		iconFilename = "icon-misson-destroyer-condor";
		// There is only one level, so this one limit always applies.
		maxTime = 10.0f;
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<GameObject>("BossPartDie", this.OnBossPartDie);
		Messenger.RemoveListener<GameObject>("BossSpawn", this.OnBossSpawn);
		Messenger.RemoveListener<GameObject>("BossDie", this.OnBossDie);	
	}

	public override void Enable()
	{
		base.Enable();
		killCount = 0;
		startTime = 0;
		bossData = null;
		Messenger.AddListener<GameObject>("BossPartDie", this.OnBossPartDie);
		Messenger.AddListener<GameObject>("BossSpawn", this.OnBossSpawn);
		Messenger.AddListener<GameObject>("BossDie", this.OnBossDie);	
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Destroy all the Condor Bomber's turrets within " + maxTime + " seconds";
		
	}

	//Show mission progress
	public override string GetProgress()
	{
		// Unity's bool conversion treats a destroyed component as absent.
		if (!bossData)
		{
		   return "Wait until Condor Bomber appears";
		}

		// startTime stays 0 until the first turret kill, which starts the clock.
		if (this.startTime == 0.0f)
		{			
		    return this.killCount.ToString() + " out of " + bossData.numberOfTurret + " turrets";
		}
		else
		{
			float timeDistance = maxTime - (Time.time - this.startTime);
			if (timeDistance < 0.0f)
			{
			   return "Time out!";
			}
			else
			{
			  return this.killCount.ToString() + " out of " + bossData.numberOfTurret + " turrets, " + timeDistance.ToString("N1") + "s left";
			}
		}	   
	}

	protected virtual void OnBossDie(GameObject bossObj)
	{
		if (bossObj.name.Contains("BossHorton"))
		{
			// killCount is not reset here.
			bossData = null;
		}	
	}

	protected virtual void OnBossPartDie(GameObject bossPartObj)
	{
		if (bossData && bossPartObj.name.Contains("TURRET"))
		{
			// A first kill, or one after the window has lapsed, restarts the count at 1 with a
			// fresh clock; kills at 20, 23 and 32 s give a count of 1 at 32 s.
			if (this.killCount == 0 || Time.time - this.startTime > maxTime)
			{
				this.startTime = Time.time;
				this.killCount = 1;
			}
			else
			{
				this.killCount++;
			}

			if (this.killCount == bossData.numberOfTurret)
			{
				Messenger.Broadcast<Mission>("MissionAccomplished", this);					
			}
		}
	}


	protected virtual void OnBossSpawn(GameObject bossObj)
	{		
		if (bossObj.name.Contains("BossHorton"))
		{
			bossData = bossObj.GetComponent<BossHorton>();
		}
	}
	
}
