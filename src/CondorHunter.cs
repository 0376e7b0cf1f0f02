/*
 * Counts BossDie events for bosses that carry BossHorton and broadcasts MissionAccomplished when
 * the count equals the level's target. Enable resets the count and subscribes; Disable
 * unsubscribes. The targets are one kill at level 0 and two at level 1.
 */
using System;
using UnityEngine;

/// <summary>
/// Condor hunter. Kill Condor G-32 Horton.
/// </summary>
[Serializable]
public class CondorHunter : Mission {

	protected int killCount;	
	public int[] maxKills;
	
	public CondorHunter () {
		name = "Condor Hunter";
		difficulty = 2;
		medalReward = 1;
		maxLevel = 2;
		iconFilename = "icon-misson-destroyer-condor";
		
		maxKills = new int[] {1, 2};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override void Disable() {
		base.Disable();
		Messenger.RemoveListener<GameObject>("BossDie", OnBossDie);
	}
	
	public override void Enable() {
		base.Enable();	
		killCount = 0;
		Messenger.AddListener<GameObject>("BossDie", OnBossDie);
	}
	
	public override string GetDescription() {	
		return "Destroy Condor G-32 Bomber";
	}

	public override string GetProgress() {
		return killCount.ToString() + " out of " + maxKills[levelAchieved].ToString() + " destroyed";
	}

	protected virtual void OnBossDie (GameObject bossObj) {
		if (bossObj.GetComponent<BossHorton>()) {
			killCount++;
		}
		
		// Example: at levelAchieved 1 the target is 2, so the broadcast comes with the second
		// BossHorton kill.
		if (killCount == maxKills[levelAchieved]) {
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
