/*
 * Counts enemy kills as Destroyer does, but only those made while the player's health is below
 * minimumHealthPercent of its starting value.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LastStandDestroyer : Destroyer
{
	public float minimumHealthPercent;
	
	public LastStandDestroyer()
	{
		name = "Last Stand Destroyer";		
		difficulty = 2;
		medalReward = 2;
		
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer";
		maxKills = new int[]{5, 10, 15};
		minimumHealthPercent = 0.25f;
		
		if(maxKills.Length != maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override string GetDescription()
	{
		return "Destroy any enemies when health is below 25%";
	}
	
	protected override void OnEnemyDie(GameObject enemyObj)
	{
		// Skips the health read when there is no player object, so kills made after the player is
		// gone do not count.
		if(levelData.playerObject)
		{
			// With originHealth 200 and 0.25, a kill counts only at health below 50. At exactly 50
			// it does not count.
			if(levelData.playerData.health < levelData.playerData.originHealth * minimumHealthPercent)
			{
				base.OnEnemyDie(enemyObj);
			}
		}
	}
}
