/*
 * A mission won by going maxSecs at the current level without taking damage. Enable records the
 * start time, starts a quarter-second polling timer and listens for PlayerTakingDamage. Each hit
 * resets the start time, so only an unbroken stretch counts. Disable removes the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Avoidance. Take no damage for x seconds to finish the mission.
/// </summary>
[Serializable]
public class Avoidance : Mission {
	
	protected float timeStarted;
	public float[] maxSecs;
	
	public Avoidance () {
		name = "Avoidance";
		difficulty = 2;
		medalReward = 2;
		maxLevel = 3;
		iconFilename = "icon-misson-survival";
		
		maxSecs = new float[] {15.0f, 30.0f, 45.0f};
		// levelAchieved indexes maxSecs, so the array needs one entry per level.
		if (maxSecs.Length != maxLevel) Debug.LogError("Maximum seconds array size must be the same as the maximum level defined in the class");
	}
	
	public override void Disable() {
		base.Disable();		
		Messenger.RemoveListener<float>("PlayerTakingDamage", OnPlayerTakingDamage);
	}
	
	public override void Enable() {
		base.Enable();	
		
		timeStarted = Time.time;
		CoroutineManager.StartCoroutine(StartTimer());
		Messenger.AddListener<float>("PlayerTakingDamage", OnPlayerTakingDamage);
	}
	
	public override string GetDescription() {
		return "Avoid any damage";
	}

	public override string GetProgress() {
		// Shows the time since the last hit against the goal, for example "12.50s out of 15s" at
		// level 0.
		return (Time.time - timeStarted).ToString("N") + "s out of " + maxSecs[levelAchieved].ToString() +"s";
	}
	
	protected virtual void OnPlayerTakingDamage (float healthModifier) {
		timeStarted = Time.time;
	}	
	
	protected virtual IEnumerable StartTimer() {
		// Polls every 0.25 s while enabled; once more than maxSecs have passed since the last hit,
		// it broadcasts MissionAccomplished.
		while (enabled) {
			if (Time.time - timeStarted > maxSecs[levelAchieved]) {
				Messenger.Broadcast<Mission>("MissionAccomplished", this);
			}
			
			yield return new CoroutineManager.WaitForSeconds(0.25f);
		}		
	}
}
