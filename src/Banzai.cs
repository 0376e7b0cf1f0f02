/*
 * A mission that counts the kamikaze waves the player survives. Every BossRemove event whose
 * object carries a KamikazeController adds one, and matching the level's target broadcasts
 * MissionAccomplished. Enable resets the count and subscribes; Disable unsubscribes.
 */
using System;
using UnityEngine;

/// <summary>
/// Banzai. Survives a kamikaze.
/// </summary>
[Serializable]
public class Banzai : Mission {
	
	protected int surviveCount;	
	public int[] maxKamikaze;
	
	public Banzai () {
		name = "Banzai!";
		difficulty = 2;
		medalReward = 1;
		maxLevel = 2;
		iconFilename = "icon-misson-destroyer-j6m";
		
		maxKamikaze = new int[] {1, 2};
		if (maxKamikaze.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override void Disable() {
		base.Disable();
		Messenger.RemoveListener<GameObject>("BossRemove", OnBossRemove);
	}
	
	public override void Enable() {
		base.Enable();	
		surviveCount = 0;
		Messenger.AddListener<GameObject>("BossRemove", OnBossRemove);
	}
	
	public override string GetDescription() {	
		return "Survive the kamikaze wave";
	}

	public override string GetProgress() {
		return surviveCount.ToString() + " kamikazes out of " + maxKamikaze[levelAchieved].ToString();
	}

	protected virtual void OnBossRemove (GameObject enemyObj) {
		if (enemyObj.GetComponent<KamikazeController>()) {
			surviveCount++;
		}
		
		// Example: when levelAchieved is 1 the target is 2, so the removal of the second kamikaze
		// sends MissionAccomplished.
		if (surviveCount == maxKamikaze[levelAchieved]) {
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
