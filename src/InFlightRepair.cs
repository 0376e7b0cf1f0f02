/*
 * Counts uses of the field-repair consumable during one play and reports the mission done when the
 * count reaches the current level's target. Enable records whether consumable slot value 2 is
 * equipped, resets the counter and subscribes to "StartFieldRepair". EmergencyRepair overrides the
 * handler to add a health condition.
 */
using UnityEngine;
using System;

[System.Serializable]
public class InFlightRepair : Mission
{
	protected bool fieldRepairEquipped;
	protected int repairUsage;
	public int[] maxUsage;
	
	public InFlightRepair()
	{
		name = "In-Flight Repair";		
		difficulty = 3;
		medalReward = 1;
		
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// Uses needed per level: 5, 10 or 20. EmergencyRepair replaces this array with its own
		// targets.
		maxUsage = new int[]{5, 10, 20};
		
		if(maxUsage.Length != maxLevel)
		{
			Debug.LogError("Usage limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener("StartFieldRepair", OnStartFieldRepair);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		// The equipped flag only changes the progress text; OnStartFieldRepair counts uses whether
		// or not it is set.
		fieldRepairEquipped = (levelData.armoryData.consumablesEquipped == 2);
		repairUsage = 0;

		Messenger.AddListener("StartFieldRepair", OnStartFieldRepair);
	}
	
	public override string GetDescription()
	{
		return "Use Emergency Field Repair during a game";
	}
	
	public override string GetProgress()
	{
		if(fieldRepairEquipped)
		{
			return repairUsage.ToString() + " out of " + maxUsage[levelAchieved].ToString() + " usage";
		}
		else
		{
			return "Please equip Emergency Repair";
		}
	}
	
	/// <summary>
	/// Virtual so that EmergencyRepair can filter uses and then call this version to do the
	/// counting.
	/// </summary>
	protected virtual void OnStartFieldRepair()
	{
		repairUsage++;
	
		// The broadcast fires once, on the use that makes the count equal the target.
		if(repairUsage == maxUsage[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
