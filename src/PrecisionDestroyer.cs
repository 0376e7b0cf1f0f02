/*
 * Limits Destroyer's kill counting to runs where armory slot 1 was equipped when the mission was
 * enabled. Otherwise kills are dropped and the progress text asks the player to equip the sight.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PrecisionDestroyer : Destroyer
{
	protected bool crosshairEquipped;

	public PrecisionDestroyer()
	{
		name = "Precision Destroyer";
		difficulty = 3;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-upgrade";
		maxKills = new int[] { 15, 30, 50 };

		if (maxKills.Length != this.maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}	


	public override void Enable()
	{		
		base.Enable();
		// Read once per Enable, so changing equipment later has no effect until the next Enable.
		crosshairEquipped = this.levelData.armoryData.itemEquipped[1];		
	}	

	//Show mission description
	public override string GetDescription()
	{
		return "Destroy any regular enemies with the Precision Sight equipped";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (crosshairEquipped)
		{			
			return base.GetProgress();
		}

		return "Please equip Precision Sight first";
	}

	protected override void OnEnemyDie(GameObject enemyObj)
	{
		// Without the sight the kill never reaches Destroyer, so it does not count.
		if (crosshairEquipped)
		{
			base.OnEnemyDie(enemyObj);
		}
	}
}
