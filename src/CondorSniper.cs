/*
 * A mission timed from the Condor boss's arrival. A BossSpawn event with a BossHorton sets
 * startTime, and a BossHorton death within maxTime of that broadcasts MissionAccomplished. A
 * startTime of zero means no Condor has spawned since Enable. The time limit shrinks with level:
 * 45, 30, then 15 seconds.
 */
using System;
using UnityEngine;

/// <summary>
/// Condor sniper.
/// </summary>
[Serializable]
public class CondorSniper : Mission {

	protected float startTime;
	public float[] maxTime;
	
	public CondorSniper () {
		name = "Condor Sniper";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-condor";
		
		maxTime = new float[] {45.0f, 30.0f, 15.0f};
	}
	
	public override void Disable() {
		base.Disable();
		Messenger.RemoveListener<GameObject>("BossSpawn", OnBossSpawn);
		Messenger.RemoveListener<GameObject>("BossDie", OnBossDie);
	}
	
	public override void Enable() {
		base.Enable();	
		startTime = 0.0f;
		Messenger.AddListener<GameObject>("BossSpawn", OnBossSpawn);
		Messenger.AddListener<GameObject>("BossDie", OnBossDie);
	}
	
	public override string GetDescription() {	
		return "Destroy the Condor G-32 Bomber within " + maxTime[levelAchieved].ToString() + " seconds";
	}
	
	public override string GetProgress() {
		float timeLeft;
		
		// Before a spawn the full limit is shown; after it, the remaining time is clamped at zero,
		// so a limit of 30 with 40 s since the spawn gives "0.0s left".
		if (startTime == 0.0f) {
			timeLeft = maxTime[levelAchieved];
		}
		else {
			Debug.Log(maxTime[levelAchieved] - (Time.time - startTime));
			if (maxTime[levelAchieved] - (Time.time - startTime) < 0.0f) 
				timeLeft = 0.0f;
			else 
				timeLeft = maxTime[levelAchieved] - (Time.time - startTime);
		}
						
		return timeLeft.ToString("N1") + "s left";
	}
	
	protected virtual void OnBossDie (GameObject bossObj) {
		BossHorton bossController = bossObj.GetComponent<BossHorton>();
		// A kill counts only after a recorded spawn. Example: with a 15 s limit, a spawn at 100 s
		// and a death at 112 s gives 12 < 15, so the mission succeeds.
		if (bossController && startTime != 0.0f && Time.time - startTime < maxTime[levelAchieved]) {
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
	
	protected virtual void OnBossSpawn (GameObject bossObj) {
		if (bossObj.GetComponent<BossHorton>()) {
			startTime = Time.time;
		}
	}
}
