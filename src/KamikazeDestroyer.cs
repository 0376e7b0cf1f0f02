/*
 * Counts kamikaze boss planes shot down in one play and reports the mission done when the count
 * reaches the current level's target. It listens to "BossPartDie" and counts only objects whose
 * name contains "BossKamikaze".
 */
using UnityEngine;
using System;

[System.Serializable]
public class KamikazeDestroyer : Mission
{
	protected int killCount;
	public int[] maxKills;
	
	public KamikazeDestroyer()
	{
		name = "Kamikaze Destroyer";
		difficulty = 2;
		medalReward = 1;
		
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-j6m";
		// Kills needed per level: 3, 5 or 10.
		maxKills = new int[]{3, 5, 10};
		
		if(maxKills.Length != maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener<GameObject>("BossPartDie", OnBossPartDie);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		killCount = 0;
		
		Messenger.AddListener<GameObject>("BossPartDie", OnBossPartDie);
	}
	
	public override string GetDescription()
	{
		return "Destroy J6M Bakuhatsu Fighters in kamikaze attack";
	}
	
	public override string GetProgress()
	{
		return killCount.ToString() + " out of " + maxKills[levelAchieved].ToString() + " destroyed";
	}
	
	protected virtual void OnBossPartDie(GameObject bossObj)
	{
		// Other boss parts send the same message; the name test keeps them out of the count.
		if(bossObj.name.Contains("BossKamikaze"))
		{
			killCount++;
		}
	
		// This check sits outside the name test, so it runs on every BossPartDie message. While
		// the count equals the target, the death of any boss part broadcasts again.
		if(killCount == maxKills[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
