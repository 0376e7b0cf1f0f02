/*
 * Totals gold from ReceiveGold events when armory slot 2 was equipped at Enable, and broadcasts
 * MissionAccomplished when the total reaches the level's amount. Enable resets the total and
 * subscribes, and Disable unsubscribes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SkyHoarder : Mission
{
	protected bool magnetEquipped;
	protected int goldCount;
	public int[] maxGold;

	public SkyHoarder()
	{
		name = "Sky Hoarder";
		difficulty = 3;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-upgrade";
		maxGold = new int[] { 500, 1000, 2000 };

		if (maxGold.Length != this.maxLevel)
		{
			Debug.LogError("Gold limit array size must be the same as the maximum level defined in the class");
		}
	}	

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<int>("ReceiveGold", OnReceiveGold);
	}	

	public override void Enable()
	{
		base.Enable();
		this.goldCount = 0;
		// Read once per Enable, so equipping the extractor mid-run does not start counting.
		this.magnetEquipped = this.levelData.armoryData.itemEquipped[2];
		Messenger.AddListener<int>("ReceiveGold", OnReceiveGold);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Collect gold coins with the In-Flight Extractor equipped";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (magnetEquipped)
		{
			return goldCount.ToString() + " out of " + maxGold[levelAchieved] + " gold";
		}

		return "Please equip In-Flight Extractor";
	}

	protected virtual void OnReceiveGold(int gold)
	{
		if (magnetEquipped)
		{
			goldCount += gold;

			// Uses >= because one pickup can jump past the target; for example, 480 plus 30 on
			// level 0 gives 510.
			if (goldCount >= maxGold[levelAchieved])
			{
				Messenger.Broadcast<Mission>("MissionAccomplished", this);
			}
		}  
	}
}
