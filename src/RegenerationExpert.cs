/*
 * Adds up health gains of one exact size while armory slot 0 is equipped, and broadcasts
 * MissionAccomplished once the sum reaches a multiple of the player's original health. Enable
 * captures the player's original health and regain rate and subscribes to PlayerGainHealth, and
 * Disable unsubscribes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RegenerationExpert : Mission
{
	protected float regeneration;
	protected bool canRegenerate;
	protected float regainHealthRate;
	public float[] maxHealthPercentage;
	protected float originHealth;

	public RegenerationExpert()
	{
		name = "Regeneration Expert";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-upgrade";
		// Each value is a multiple of original health; 1.5 means 150% of originHealth must be
		// regenerated.
		maxHealthPercentage = new float[] { 1.0f, 1.5f, 2.0f};

		if (maxHealthPercentage.Length != this.maxLevel)
		{
			Debug.LogError("Regeneration limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<float>("PlayerGainHealth", this.OnPlayerGainHealth);
		
	}

	public override void Enable()
	{
		base.Enable();
		this.regeneration = 0.0f;
		originHealth = this.levelData.playerData.originHealth;
		regainHealthRate = this.levelData.playerData.regainHealthRate;
		this.canRegenerate = this.levelData.armoryData.itemEquipped[0];
		Messenger.AddListener<float>("PlayerGainHealth", this.OnPlayerGainHealth);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Allow Regenerating Steel to recover your health";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (this.canRegenerate)
		{
			// The P1 format multiplies by 100, so dividing first shows the raw sum as a
			// percentage: a sum of 50 prints as 50.0 %.
			return (this.regeneration / 100).ToString("P1") + " out of " + maxHealthPercentage[levelAchieved].ToString("P0") + " health";
		}

		return "Please equip Regenerating Steel";
	}

	protected virtual void OnPlayerGainHealth(float healthModifier)
	{	
		// Only gains equal to originHealth * regainHealthRate * 0.1 count; with values of 100 and
		// 0.5 that is exactly 5, so heals of any other size are ignored.
		if (this.canRegenerate && healthModifier.Equals(originHealth * regainHealthRate * 0.1f))
	    {			
		   this.regeneration += healthModifier;
	    }

		if (this.regeneration >= maxHealthPercentage[levelAchieved] * originHealth)
	    {		
		   Messenger.Broadcast<Mission>("MissionAccomplished", this);
	    }
	}
}
