/*
 * Adds up the originHealth of each enemy killed while the player object's name contains
 * "PlayerUS", and broadcasts MissionAccomplished when the sum reaches the level's target. Enable
 * resets the sum and subscribes to EnemyDie, and Disable unsubscribes.
 */
using UnityEngine;
using System;

[System.Serializable]
public  class USExpert : Mission
{
	protected float damageCount;
	public float[] maxDamage;

	public USExpert()
	{
		name = "American Expert";
		difficulty = 2;
		medalReward = 2;
		maxLevel = 3;
		iconFilename = "icon-misson-flags-usa";
		// Holds one damage total per level, indexed by levelAchieved.
		maxDamage = new float[] { 500, 1500, 2000 };

		if (maxDamage.Length != this.maxLevel)
		{
			Debug.LogError("Damage limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<GameObject>("EnemyDie", this.OnEnemyDie);	
	}

	public override void Enable()
	{
		base.Enable();
		this.damageCount = 0;
		Messenger.AddListener<GameObject>("EnemyDie", this.OnEnemyDie);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "While using John Smith deal some of damage to regular enemies";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (this.levelData.playerObject.name.Contains("PlayerUS"))
		{
			return damageCount.ToString() + " out of " + maxDamage[levelAchieved] + " damage";
		}

		return "Please use John Smith";		
	}

	protected virtual void OnEnemyDie(GameObject enemyObj)
	{
		if (this.levelData.playerObject.name.Contains("PlayerUS"))
		{
			// Adds the enemy's full original health, not the damage of the final hit; five enemies
			// of 100 each meet the level-0 target of 500.
			this.damageCount += enemyObj.GetComponent<Enemy>().originHealth;

			if (this.damageCount >= maxDamage[levelAchieved])
		 {		
			   Messenger.Broadcast<Mission>("MissionAccomplished", this);
		 }
		}
	}
}
