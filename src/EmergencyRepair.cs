/*
 * Reuses the field-repair counting from InFlightRepair, but counts a repair only when the player's
 * health is below a fifth of its starting value. It has smaller usage targets.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EmergencyRepair : InFlightRepair
{
	public EmergencyRepair()
	{
		name = "Emergency Repair";
		difficulty = 3;
		medalReward = 2;
		
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// These targets replace the ones set by the base constructor, which has already run.
		maxUsage = new int[]{2, 3, 5};
		
		if(maxUsage.Length != maxLevel)
		{
			Debug.LogError("Usage limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override string GetDescription()
	{
		return "Use Emergency Field Repair when you only have 20% health";
	}
	
	protected override void OnStartFieldRepair()
	{
		// With originHealth 100, a repair at health 19 counts. At exactly 20 the comparison is
		// strict, so the repair does not count.
		if(levelData.playerData.health < levelData.playerData.originHealth * 0.20f)
		{
			base.OnStartFieldRepair();
		}
	}
}
