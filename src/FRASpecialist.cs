/*
 * A Survival mission whose wave progress counts and shows only when the player object's name
 * contains "PlayerFrench". The name check runs again on every call instead of being stored at
 * Enable.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FRASpecialist : Survival
{
	public FRASpecialist()
	{
		name = "French Specialist";			
		difficulty = 1;
		medalReward = 1;
		
		maxLevel = 3;
		iconFilename = "icon-misson-flags-french";
		// Waves to survive per level, indexed by levelAchieved: 3, 5 or 10.
		maxWaves = new int[]{3, 5, 10};
		
		if(maxWaves.Length != maxLevel)
		{
			Debug.LogError("Waves array size must be the same as the maximum level defined in the class");
		}
	}

	public override string GetDescription()
	{
		return "Survive the waves with Claude L'ombre";
	}

	public override string GetProgress()
	{
		if(levelData.playerObject.name.Contains("PlayerFrench"))
		{
			return base.GetProgress();
		}
		else
		{
			return "Please use Claude L'ombre";
		}
	}
	
	/// <summary>
	/// With any other player object, wave changes never reach the Survival logic, so no progress is
	/// made.
	/// </summary>
	protected override void OnWaveChange(int newWave)
	{
		if(levelData.playerObject.name.Contains("PlayerFrench"))
		{
			base.OnWaveChange(newWave);
		}
	}
}
