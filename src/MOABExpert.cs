/*
 * A harder MOABSpecialist. It uses the same listeners and counting, but clears the kill count
 * whenever a bomb stops, so the whole target must be destroyed by a single M.O.A.B.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MOABExpert : MOABSpecialist
{
	public MOABExpert()
	{
		name = "M.O.A.B. Expert";		
		difficulty = 3;
		medalReward = 3;
		
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// Kills needed within one bomb: 3, 4 or 5.
		maxKill = new int[]{3, 4, 5};
		
		if(maxKill.Length != maxLevel)
		{
			Debug.LogError("Kill limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override string GetDescription()
	{
		return "Using only 1 M.O.A.B., destroy any regular enemies";
	}
	
	public override string GetProgress()
	{
		if(moabEquipped)
		{
			return "Destroy at least " + maxKill[levelAchieved].ToString() + " enemies";
		}
		else
		{
			return "Please equip M.O.A.B. first";
		}
	}
		
	/// <summary>
	/// The base version is not called; this one clears the flag the same way and also resets the
	/// count. For example, 2 kills in one bomb and 2 in the next never add up to 3.
	/// </summary>
	protected override void OnStopMegaBomb()
	{
		bombingStarted = false;
		killCount = 0;
	}
}
