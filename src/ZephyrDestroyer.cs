/*
 * Narrows Destroyer's kill counting to enemies that carry an EnemyZeppelin component, needing 5,
 * 10 or 15 such kills per level.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ZephyrDestroyer : Destroyer
{	
		
	public ZephyrDestroyer()
	{
		name = "Zephyr Destroyer";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-zephyr";
		maxKills = new int[] { 5, 10, 15 };

		if (maxKills.Length != this.maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Destroy Zephyr Battle Zeppelin in one game\n(Appears at wave 3)";
	}
	
	protected override void OnEnemyDie(GameObject enemyObj)
	{
		EnemyZeppelin zephyr = enemyObj.GetComponent<EnemyZeppelin>();
		// Kills of other enemies are dropped before Destroyer sees them.
		if (zephyr)
		{
			base.OnEnemyDie(enemyObj);
		}  
	}
}
