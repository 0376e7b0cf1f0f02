/*
 * Counts enemy kills as Destroyer does, but only when the EZ-4 laser is equipped at the start of
 * the play.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LaserDestroyer : Destroyer
{
	protected bool laserEquipped;

	public LaserDestroyer()
	{
		// medalReward is not set here, so the value 1 from the Destroyer constructor, which runs
		// first, stays in place.
		name = "Precision Destroyer";
		difficulty = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-upgrade";
		maxKills = new int[]{10, 20, 30};
		
		if(maxKills.Length != maxLevel)
		{
			Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");
		}
	}

	public override void Enable()
	{
		base.Enable();
		
		// The equipment flag is read once, after base.Enable has reset the count and subscribed.
		// Index 5 of itemEquipped is taken as the laser.
		laserEquipped = levelData.armoryData.itemEquipped[5];
	}

	public override string GetDescription()
	{
		return "Destroy the enemies with EZ-4 Laser Emitter equipped";
	}
	
	public override string GetProgress()
	{
		if(laserEquipped)
		{
			return base.GetProgress();
		}
		else
		{
			return "Please equip EZ-4 Laser Emitter";
		}
	}
	
	/// <summary>
	/// Without the laser, kills never reach Destroyer's counter.
	/// </summary>
	protected override void OnEnemyDie(GameObject enemyObj)
	{
		if(laserEquipped)
		{
			base.OnEnemyDie(enemyObj);
		}
	}
}
