/*
 * Measures the waves completed since the mission was enabled, using the wave number at Enable as
 * the baseline. It broadcasts MissionAccomplished when a WaveChange lands exactly the level's
 * count beyond that baseline. Subclasses wrap OnWaveChange and GetProgress to add their own
 * conditions.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Survival : Mission
{
	protected int startWave;
	public int[] maxWaves;

	public Survival()
	{
		name = "Survival";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-survival";
		maxWaves = new int[] { 3, 5, 10 };

		if (maxWaves.Length != this.maxLevel)
		{
			Debug.LogError("Waves array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<int>("WaveChange", this.OnWaveChange);
	}

	public override void Enable()
	{
		base.Enable();
        Debug.Log("this.levelData.scoreData.wave = "+ this.levelData.scoreData.wave + "---------------------------");
		
		this.startWave = this.levelData.scoreData.wave;
		// Wave 0 is treated as wave 1, so a run enabled before any wave starts is measured from
		// the first wave.
		if (this.startWave == 0)
		{
			this.startWave = 1;
		}

		Messenger.AddListener<int>("WaveChange", this.OnWaveChange);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Complete several waves";
	}

	//Show mission progress
	public override string GetProgress()
	{
		// Clamped to the range 0 to target, so the progress text never shows a negative count or
		// one beyond the goal.
		return (Mathf.Clamp(this.levelData.scoreData.wave - this.startWave, 0, maxWaves[levelAchieved])).ToString() + " out of " + maxWaves[levelAchieved] + " waves";
	}

	protected virtual void OnWaveChange(int newWave)
	{
		// This is an equality test, so with startWave 1 and a target of 3, only newWave 4
		// completes the mission.
		if (newWave - this.startWave == maxWaves[levelAchieved])
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}
}
