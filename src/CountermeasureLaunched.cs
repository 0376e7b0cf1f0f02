/*
 * Counts countermeasure flare launches during one play and reports the mission done when the count
 * reaches the target for the current level. Enable resets the counter, records whether the flare
 * consumable is equipped and subscribes to "StartFlare". Disable removes that listener. Each
 * launch adds one, and GetProgress shows the count only when the flare is equipped.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CountermeasureLaunched : Mission
{
	protected int flareUsage;
	protected bool flareEquipped;
	public int[] maxUsage;

	public CountermeasureLaunched()
	{
		name = "Countermeasure Launcher";
		difficulty = 3;
		medalReward = 1;
		
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// Targets per level, indexed by levelAchieved: level 0 needs 10 launches and level 2 needs
		// 30.
		maxUsage = new int[]{10, 20, 30};
		
		if(maxUsage.Length != maxLevel)
		{
			Debug.LogError("Usage limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener<GameObject>("StartFlare", OnStartFlare);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		// Consumable slot value 3 is read as the flare here and in CountermeasureSpecialist.
		flareEquipped = (levelData.armoryData.consumablesEquipped == 3);
		flareUsage = 0;

		Messenger.AddListener<GameObject>("StartFlare", OnStartFlare);		
	}

	public override string GetDescription()
	{
		return "Use countermeasure flare in a play";
	}
	
	public override string GetProgress()
	{
		if(flareEquipped)
		{
			return flareUsage.ToString() + " out of " + maxUsage[levelAchieved].ToString() + " usage";
		}
		else
		{
			return "Please equip Flare";
		}
	}

	protected virtual void OnStartFlare(GameObject bombObj)
	{
		flareUsage++;
	
		// The equality test fires the broadcast once, on the launch that reaches the target; for
		// example, at level 1 it fires on the 20th launch and not on the 21st.
		if(flareUsage == maxUsage[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
