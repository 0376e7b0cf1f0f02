/*
 * Counts enemy bullets that explode while a flare is active and reports the mission done when the
 * count reaches the current level's target. Enable resets the state and subscribes to three
 * messages, and Disable removes the same three. "StartFlare" sets the flare-active flag and
 * "StopFlare" clears it. "EnemyBulletExplode" adds to the count only while the flag is set, so the
 * count only grows between a start and the matching stop.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CountermeasureSpecialist : Mission
{
	protected bool flareStarted;
	protected int bulletExploded;
	public int[] maxBullet;
	protected bool flareEquipped;
	
	public CountermeasureSpecialist()
	{
		name = "Flare Specialist";		
		difficulty = 3;
		medalReward = 2;

		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// Bullets needed per level, indexed by levelAchieved: 20, 35 or 50.
		maxBullet = new int[]{20, 35, 50};
		
		if(maxBullet.Length != maxLevel)
		{
			Debug.LogError("Kill limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener<GameObject>("StartFlare", OnStartFlare);
		Messenger.RemoveListener("EnemyBulletExplode", OnEnemyBulletExplode);
		Messenger.RemoveListener("StopFlare", OnStopFlare);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		flareEquipped = (levelData.armoryData.consumablesEquipped == 3);
		// Clearing the flag here stops bullets that explode before the first flare of a play from
		// being counted.
		flareStarted = false;
		bulletExploded = 0;

		Messenger.AddListener<GameObject>("StartFlare", OnStartFlare);
		Messenger.AddListener("EnemyBulletExplode", OnEnemyBulletExplode);
		Messenger.AddListener("StopFlare", OnStopFlare);
	}
	
	public override string GetDescription()
	{
		return "Destroy enemy bullets with Countermeasure Flares";
	}
	
	public override string GetProgress()
	{
		if(flareEquipped)
		{
			return bulletExploded.ToString() + " out of " + maxBullet[levelAchieved].ToString() + " destroyed";
		}
		else
		{
			return "Please equip Flare";
		}
	}

	protected virtual void OnEnemyBulletExplode()
	{
		// Explosions outside a flare window are ignored. The count is not reset when the flare
		// stops, so it adds up across every flare in the play.
		if(flareStarted)
		{
			bulletExploded++;
			
			// The equality test broadcasts once, on the explosion that reaches the target.
			if(bulletExploded == maxBullet[levelAchieved])
			{
				Messenger.Broadcast<Mission>("MissionAccomplished", this);
			}
		}
	}
	
	protected virtual void OnStartFlare(GameObject bombObj)
	{
		flareStarted = true;
	}
	
	/// <summary>
	/// After this runs, explosions are not counted until the next StartFlare.
	/// </summary>
	protected virtual void OnStopFlare()
	{
		flareStarted = false;
	}
}
