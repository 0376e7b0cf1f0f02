/*
 * Counts enemy missiles shot down in one play from "MissileShotDown" messages and reports the
 * mission done when the count reaches the current level's target.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MissileSeeker : Mission
{
	protected int killCount;
	public int[] maxKills;
	
	public MissileSeeker()
	{
		name = "Missile Seeker";
		difficulty = 2;
		medalReward = 3;
	
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-auger";
		// Missiles needed per level: 3, 5 or 10.
		maxKills = new int[]{3, 5, 10};
		
		if(maxKills.Length != maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener("MissileShotDown", OnMissileShotDown);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		// Resetting here keeps each play's count separate.
		killCount = 0;

		Messenger.AddListener("MissileShotDown", OnMissileShotDown);
	}
	
	public override string GetDescription()
	{
		return "Shoot down Auge Recon Aircraft's missiles";
	}
	
	public override string GetProgress()
	{
		return killCount.ToString() + " out of " + maxKills[levelAchieved].ToString() + " missiles";
	}
	
	protected virtual void OnMissileShotDown()
	{
		killCount++;
	
		// The broadcast fires once, on the missile that makes the count equal the target.
		if(killCount == maxKills[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
