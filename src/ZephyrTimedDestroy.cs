/*
 * Reuses TimedDestroy's kill-chain window, but only for enemies that carry an EnemyZeppelin
 * component, with longer windows and fewer kills per level.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ZephyrTimedDestroy : TimedDestroy
{
		
	public ZephyrTimedDestroy()
	{
		name = "Fast Zephyr Destroyer";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-zephyr";
		maxKills = new int[] { 2, 3, 4 };
		killInterval = new float[] { 10.0f, 15.0f, 20.0f};

		if (maxKills.Length != this.maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}

	
	//Show mission description
	public override string GetDescription()
	{
		return "Destroy Zephyr Battle Zeppelin within " + killInterval[levelAchieved] + " seconds\n(Appears at wave 3)";
	}
	
	protected override void OnEnemyDie(GameObject enemyObj)
	{
		EnemyZeppelin zephyr = enemyObj.GetComponent<EnemyZeppelin>();
		// Other kills are ignored entirely, so they neither extend nor restart the current chain.
		if (zephyr)
		{
			base.OnEnemyDie(enemyObj);
		}  
	}
}
