/*
 * Counts waves passed while no armory item and no consumable is equipped, and broadcasts
 * MissionAccomplished once the count reaches the target for the achieved level. Enable reads the
 * armory data and subscribes to WaveChange, and Disable unsubscribes, so the two calls must
 * bracket each run.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NakedGun : Mission
{
	protected int waveNum;
	protected ArmoryStatus armoryData;
	/// <summary>
	/// Holds one target per level, indexed by levelAchieved; for example, level 0 needs 3 counted
	/// waves.
	/// </summary>
	public int[] maxWaves;

	public NakedGun()
	{
		name = "Naked Gun";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-survival";
		maxWaves = new int[] { 3, 4, 5 };

		if (maxWaves.Length != this.maxLevel)
		{
			Debug.LogError("Waves array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<int>("WaveChange", this.OnWaveChange);
	}	

	public override void Enable()
	{
		base.Enable();		
		this.armoryData = this.levelData.armoryData;
		// Starts at -1 so that the first counted WaveChange brings the count to 0 rather than 1.
		this.waveNum = -1;
		Messenger.AddListener<int>("WaveChange", this.OnWaveChange);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Survive the waves without equipping any upgrades/consumables";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (!armoryData.itemEquipped[0] && !armoryData.itemEquipped[1] && !armoryData.itemEquipped[2]
			  && !armoryData.itemEquipped[3] && !armoryData.itemEquipped[4] && !armoryData.itemEquipped[5]
			   && armoryData.consumablesEquipped == 0)
		{
			return Mathf.Clamp(waveNum, 0, maxWaves[levelAchieved]) + " out of " + maxWaves[levelAchieved] + " waves";
		}		

		return "Please remove all equipments";		
	}

	protected virtual void OnWaveChange(int newWave)
	{
	  // The check covers item slots 0 to 5 and consumables and is read at each event, so a wave
	  // passed while anything is equipped is not counted.
	  if (!armoryData.itemEquipped[0] && !armoryData.itemEquipped[1] && !armoryData.itemEquipped[2]
			  && !armoryData.itemEquipped[3] && !armoryData.itemEquipped[4] && !armoryData.itemEquipped[5]
			   && armoryData.consumablesEquipped == 0)
	  {
		waveNum++;
	  }
		 
	  if (waveNum == maxWaves[levelAchieved])
	  {
		Messenger.Broadcast<Mission>("MissionAccomplished", this);
	  }
	}
}
