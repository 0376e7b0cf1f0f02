/*
 * Counts M.O.A.B. launches in one play and reports the mission done when the count reaches the
 * current level's target. Enable records whether consumable slot value 1 is equipped, resets the
 * counter and subscribes to "StartMegaBomb". Disable unsubscribes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MotherOfBombs : Mission
{
	protected int bombUsage;
	protected bool moabEquipped;
	public int[] maxUsage;
	
	public MotherOfBombs()
	{
		name = "Mother of All Bombs";	
		difficulty = 3;
		medalReward = 1;
		
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// Launches needed per level: 3, 5 or 10.
		maxUsage = new int[]{3, 5, 10};
		
		if(maxUsage.Length != maxLevel)
		{
			Debug.LogError("Usage limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener<GameObject>("StartMegaBomb", OnStartMegaBomb);
	}

	public override void Enable()
	{
		base.Enable();
		
		// This flag only changes the progress text; launches are counted whether it is set or not.
		moabEquipped = (levelData.armoryData.consumablesEquipped == 1);
		bombUsage = 0;

		Messenger.AddListener<GameObject>("StartMegaBomb", OnStartMegaBomb);
	}
	
	public override string GetDescription()
	{
		return "Use the M.O.A.B. several times in a play";
	}
	
	public override string GetProgress()
	{
		if(moabEquipped)
		{
			return bombUsage.ToString() + " out of " + maxUsage[levelAchieved].ToString() + " usage";
		}
		else
		{
			return "Please equip M.O.A.B. first";
		}
	}

	protected virtual void OnStartMegaBomb(GameObject bombObj)
	{
		bombUsage++;
		
		// The broadcast fires once, on the launch that makes the count equal the target; for
		// example, the 5th launch at level 1.
		if(bombUsage == maxUsage[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
