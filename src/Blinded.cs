/*
 * Counts BossDie events for bosses that carry BossArado and broadcasts MissionAccomplished when
 * the count equals the level's kill target. Enable resets the count and subscribes; Disable
 * unsubscribes.
 */
using System;
using UnityEngine;

/// <summary>
/// Blinded. Kill AE-120 Auge Recon.
/// </summary>
[Serializable]
public class Blinded : Mission {
	
	protected int killCount;	
	public int[] maxKills;
	
	public Blinded () {
		name = "Blinded";
		difficulty = 2;
		medalReward = 1;
		maxLevel = 2;
		iconFilename = "icon-misson-destroyer-auger";
		
		maxKills = new int[] {1, 2};
		// GetProgress and OnBossDie index maxKills by levelAchieved, so it needs maxLevel entries.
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
		return "Destroy AE-120 Auge Recon aircraft";
	}

	public override string GetProgress() {
		return killCount.ToString() + " of " + maxKills[levelAchieved].ToString() + " kills";
	}

	protected virtual void OnBossDie (GameObject bossObj) {
		if (bossObj.GetComponent<BossArado>()) {
			killCount++;
		}
		
		// At levelAchieved 0 the target is 1, so the first BossArado kill completes the mission.
		if (killCount == maxKills[levelAchieved]) {
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
