/*
 * Applies Avoidance's damage and timer handling only while the player object's name contains
 * "PlayerUK", with limits of 30, 45 and 60 seconds per level.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public  class UKExpert : Avoidance
{
	public UKExpert()
	{
		name = "British Expert";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-flags-british";
		maxSecs = new float[] { 30, 45, 60 };

		if (maxSecs.Length != this.maxLevel)
		{
			Debug.LogError("Maximum seconds array size must be the same as the maximum level defined in the class");
		}
	}

	//Show mission description
	public override string GetDescription()
	{
		return "While using Alicia Bell, survive " + maxSecs[levelAchieved] + " seconds without taking damage";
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

	protected override void OnPlayerTakingDamage(float healthModifier)
	{
		if (this.levelData.playerObject.name.Contains("PlayerUK"))
		{
			// Damage taken under another character is not passed on, so it does not affect
			// Avoidance's state.
			base.OnPlayerTakingDamage(healthModifier);	
		}
	}


	protected override IEnumerable StartTimer()
	{
		while (this.enabled)
		{
	        // Uses the same quarter-second poll, with a character check added so that the limit
	        // only completes for this player.
	        if (this.levelData.playerObject.name.Contains("PlayerUK") && Time.time - this.timeStarted > maxSecs[this.levelAchieved])
	        {	 
		      Messenger.Broadcast<Mission>("MissionAccomplished", this);
	        }
			yield return new CoroutineManager.WaitForSeconds(0.25f);
		}
	}
}
