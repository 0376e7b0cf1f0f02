/*
 * Counts enemy deaths in one play from "EnemyDie" messages and broadcasts "MissionAccomplished"
 * when the count reaches the kill target for the current level. The other Destroyer classes
 * override OnEnemyDie to add a condition, then call this version to do the counting.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Destroyer : Mission
{
	protected int killCount;
	public int[] maxKills;
	
	public Destroyer()
	{
		name = "Destroyer";
		difficulty = 1;
		medalReward = 1;
		
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer";
		maxKills = new int[]{10, 25, 40};
		
		if(maxKills.Length != maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener<GameObject>("EnemyDie", OnEnemyDie);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		// The counter restarts at every Enable, so kills never carry over from one play to the
		// next.
		killCount = 0;

		Messenger.AddListener<GameObject>("EnemyDie", OnEnemyDie);
	}
	
	public override string GetDescription()
	{
		return "Destroy any enemies in one play";
	}
	
	public override string GetProgress()
	{
		return killCount.ToString() + " out of " + maxKills[levelAchieved].ToString() + " destroyed";
	}
	
	/// <summary>
	/// Overrides call this only when their own condition holds, so this increment is the single
	/// place kills are counted.
	/// </summary>
	protected virtual void OnEnemyDie(GameObject enemyObj)
	{
		killCount++;
	
		// The broadcast fires once, when the count equals the target; for example, the 25th kill
		// at level 1.
		if(killCount == maxKills[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
