/*
 * Counts enemy kills as Destroyer does, but only when the additional machine gun is equipped at
 * the start of the play.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ExtraGunDestroyer : Destroyer
{
	protected bool extraGunEquipped;
	
	public ExtraGunDestroyer()
	{
		name = "Three Pronged Attack";		
		difficulty = 3;
		medalReward = 1;
		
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
		// base.Enable resets the kill count and subscribes to "EnemyDie" before the equipment flag
		// is read.
		base.Enable();
		
		// The equipment flag is read once per Enable. Changes to the equipment during a play are
		// not seen until the next Enable.
		extraGunEquipped = levelData.armoryData.itemEquipped[3];
	}
	
	public override string GetDescription()
	{
		return "Destroy any enemies with the Additional Machine Gun equipped";
	}
	
	public override string GetProgress()
	{
		if(extraGunEquipped)
		{
			return base.GetProgress();
		}
		else
		{
			return "Please equip Additional Machine Gun";
		}
	}
	
	/// <summary>
	/// Without the gun, kills are dropped before Destroyer counts them, so progress stays at zero.
	/// </summary>
	protected override void OnEnemyDie(GameObject enemyObj)
	{
		if(extraGunEquipped)
		{
			base.OnEnemyDie(enemyObj);
		}
	}
}
