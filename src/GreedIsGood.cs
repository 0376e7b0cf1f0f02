/*
 * Tracks the gold gained during one play against the current level's target. Enable stores the
 * gold total at that moment as a baseline and subscribes to "ReceiveGold". Progress and completion
 * are both measured as gold above that baseline.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GreedIsGood : Mission
{
	protected int startGold; 
	public int[] maxGold;
	
	public GreedIsGood()
	{
		name = "Greed Is Good";
		difficulty = 1;
		medalReward = 1;

		maxLevel = 3;
		iconFilename = "icon-misson-gold";
		maxGold = new int[]{500, 1000, 2000};
		
		if(maxGold.Length != maxLevel)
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
		
		// The baseline makes gold earned before this play not count toward the target.
		startGold = levelData.scoreData.gold;
		Messenger.AddListener<int>("ReceiveGold", OnReceiveGold);
	}
	
	public override string GetDescription()
	{
		return "Collect gold coins in a play";
	}
	
	public override string GetProgress()
	{
		return (levelData.scoreData.gold - startGold).ToString() + " out of " + maxGold[levelAchieved].ToString() + " gold";
	}
	
	/// <summary>
	/// newGold is compared against the stored baseline, so it is treated as the running gold total.
	/// For example, with startGold 300 at level 0 (target 500), completion needs newGold of at
	/// least 800.
	/// </summary>
	protected virtual void OnReceiveGold(int newGold)
	{
		// Because the test is >= rather than ==, every ReceiveGold message after the target is
		// reached broadcasts again.
		if(newGold - startGold >= maxGold[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
