/*
 * Limits Destroyer's kill counting to runs where armory slot 4 was equipped when the mission was
 * enabled. Otherwise kills are dropped and the progress text asks for the upgrade.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RapidFireDestroyer : Destroyer
{

	protected bool rapidFireEquipped;

	public RapidFireDestroyer()
	{
		name = "Spray and Pray";
		difficulty = 3;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-upgrade";
		maxKills = new int[] { 10, 20, 30 };

		if (maxKills.Length != this.maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}
	

	public override void Enable()
	{
		base.Enable();
		// Read once per Enable, so equipping the upgrade mid-run does not start counting.
		rapidFireEquipped = this.levelData.armoryData.itemEquipped[4];
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Destroy any regular enemies enemies with the Rapid Fire equipped";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (rapidFireEquipped)
		{
			return base.GetProgress();
		}

		return "Please equip Rapid Fire upgrade";
	}

	protected override void OnEnemyDie(GameObject enemyObj)
	{
		// Without the upgrade the kill never reaches Destroyer, so it does not count.
		if (rapidFireEquipped)
		{
			base.OnEnemyDie(enemyObj);
		}
	}
}
