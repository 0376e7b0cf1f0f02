/*
 * A field-repair mission that counts only repairs started while health is above 75% of the
 * original. Qualifying repairs go to InFlightRepair's counting, with this class's own usage
 * targets.
 */
using System;

/// <summary>
/// Better safe then sorry. Repair with more than 75% of health.
/// </summary>
[Serializable]
public class BetterSafeThanSorry : InFlightRepair {
	public BetterSafeThanSorry () {
		name = "Better Safe Than Sorry";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		maxUsage = new int[] {5, 8, 10};
		if (maxUsage.Length != maxLevel) UnityEngine.Debug.LogError("Usage limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {
		return "Use the Emergency Field Repair while you have 75% or more health";
	}
	
	protected override void OnStartFieldRepair () {
		// The comparison is strict: with originHealth 100, a repair at health 75 is skipped and
		// one at 76 counts.
		if (levelData.playerData.health > levelData.playerData.originHealth * 0.75f) {
			base.OnStartFieldRepair ();
		}
	}
}
