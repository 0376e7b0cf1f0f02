/*
 * Applies Survival's wave counting only when the player object's name contains "PlayerRUS". Wave
 * changes under any other character are ignored, and the progress text asks for this character.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RUSSpecialist : Survival
{	
	public RUSSpecialist()
	{
		name = "Russian Specialist";
		difficulty = 3;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-flags-soviet";
		maxWaves = new int[] { 3, 5, 10 };

		if (maxWaves.Length != this.maxLevel)
		{
			Debug.LogError("Waves array size must be the same as the maximum level defined in the class");
		}
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Survive the waves with Antonov Sohorjov";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (this.levelData.playerObject.name.Contains("PlayerRUS"))
		{
			return base.GetProgress();
		}

		return "Please use Antonov Sohorjov";
	}

	protected override void OnWaveChange(int newWave)
	{
		// The name is checked on every event, not once at Enable.
		if (this.levelData.playerObject.name.Contains("PlayerRUS"))
		{
			base.OnWaveChange(newWave);
		}
	}
		
}
