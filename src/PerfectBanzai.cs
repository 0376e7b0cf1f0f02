/*
 * Tracks whether the player takes damage while a kamikaze boss is alive, and broadcasts
 * MissionAccomplished once enough kamikaze bosses are removed without a hit. A boss spawn arms the
 * tracking, damage events mark a hit, and boss removal counts a clean result. Enable resets the
 * flags and subscribes, and Disable unsubscribes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PerfectBanzai : Mission
{
	protected bool startCounting;
	protected int surviveCount;
	public int maxKamikaze;
	protected bool isHit;

	public PerfectBanzai()
	{
		name = "Perfect Banzai!";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 1;
		iconFilename = "icon-misson-destroyer-j6m";
		maxKamikaze = 1;
	}

	public override void Disable()
	{
		base.Disable();
		Messenger.RemoveListener<GameObject>("BossRemove", this.OnBossRemove);
		Messenger.RemoveListener<GameObject>("BossSpawn", this.OnBossSpawn);
		Messenger.RemoveListener<float>("PlayerTakingDamage", this.OnPlayerTakingDamage);
	}

	public override void Enable()
	{
		base.Enable();
		surviveCount = 0;
		startCounting = false;
		isHit = false;
		Messenger.AddListener<GameObject>("BossRemove", this.OnBossRemove);
		Messenger.AddListener<GameObject>("BossSpawn", this.OnBossSpawn);
		Messenger.AddListener<float>("PlayerTakingDamage", this.OnPlayerTakingDamage);
	}

	//Show mission description
	public override string GetDescription()
	{
		return "Survive the J6M Kamikaze wave without taking any damage";
	}

	//Show mission progress
	public override string GetProgress()
	{
		if (startCounting && !isHit)
		{
			return "Keep going! Don't get hit";
		}

		return "Try another Kamikaze attack";
	}

	protected virtual void OnBossRemove(GameObject bossObj)
	{

		// isHit still reflects the last kamikaze run here; with maxKamikaze at 1, the first clean
		// removal completes the mission.
		if (!isHit && bossObj.GetComponent<KamikazeController>())
		{
			surviveCount++;
		}

		if (surviveCount == maxKamikaze)
		{
			Messenger.Broadcast<Mission>("MissionAccomplished", this);
		}
	}

	protected virtual void OnBossSpawn(GameObject bossObj)
	{
		if (bossObj.GetComponent<KamikazeController>())
		{
			startCounting = true;
			// Each kamikaze spawn clears the hit flag, so one failed attempt does not block later
			// ones.
			isHit = false;				
		}
		else
		{
			// A non-kamikaze boss stops the counting, so damage taken during it is ignored.
			startCounting = false;
		}
	}

	protected virtual void OnPlayerTakingDamage(float damage)
	{
		if (startCounting)
		{
			isHit = true;
		}
	}
}
