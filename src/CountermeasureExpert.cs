/*
 * A stricter flare mission built on CountermeasureSpecialist, with the same bullet targets. When a
 * flare stops, the started flag and the destroyed-bullet count reset, so each target must be
 * reached within a single flare.
 */
using System;

[Serializable]
public class CountermeasureExpert : CountermeasureSpecialist {
	public CountermeasureExpert () {
		name = "Flare Expert";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		maxBullet = new int[] {20, 35, 50};	
		if (maxBullet.Length != maxLevel) UnityEngine.Debug.LogError("Kill limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {
		return "Destroy enemy bullets using only 1 countermeasure flare";
	}
	
	public override string GetProgress() {
		// Progress asks the player to equip a flare first when none is equipped.
		return flareEquipped ? "Destroy at least " + maxBullet[levelAchieved].ToString() + " bullets" : "Please equip Flare";
	}
	
	protected override void OnStopFlare () {
		flareStarted = false;
		bulletExploded = 0;
	}
}
