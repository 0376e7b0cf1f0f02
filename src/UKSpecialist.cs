/*
 * Applies Survival's wave counting only when the player object's name contains "PlayerUK". Wave
 * changes under any other character are ignored, and the progress text asks for this character.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UKSpecialist : Survival
{	
	public UKSpecialist()
	{
		name = "British Specialist";
		difficulty = 3;
		medalReward = 2;
		maxLevel = 3;
		iconFilename = "icon-misson-flags-british";
		maxWaves = new int[] { 3, 5, 10 };

		if (maxWaves.Length != this.maxLevel)
		{
			Debug.LogError("Waves array size must be the same as the maximum level defined in the class");
		}
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Survive the waves with Alicia Bell";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (this.levelData.playerObject.name.Contains("PlayerUK"))
		{
			return base.GetProgress();
		}

		return "Please use Alicia Bell";
	}

	protected override void OnWaveChange(int newWave)
	{
		// The name is checked on every event, not once at Enable.
		if (this.levelData.playerObject.name.Contains("PlayerUK"))
		{
			base.OnWaveChange(newWave);
		}
	}	
}
