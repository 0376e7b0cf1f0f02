/*
 * Counts regular enemies that die while an M.O.A.B. is active and reports the mission done when
 * the count reaches the current level's target. "StartMegaBomb" and "StopMegaBomb" open and close
 * a counting window, and "EnemyDie" adds to the count only inside that window. Enable resets both
 * and subscribes to the three messages, and Disable removes the same three. MOABExpert changes
 * only what happens when a bomb stops.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MOABSpecialist : Mission
{
	protected bool bombingStarted;
	protected int killCount;
	public int[] maxKill;
	protected bool moabEquipped;
	
	public MOABSpecialist()
	{
		name = "M.O.A.B. Specialist";		
		difficulty = 3;
		medalReward = 2;
		
		maxLevel = 3;
		iconFilename = "icon-misson-consumeable";
		// Kills needed per level: 5, 8 or 10.
		maxKill = new int[]{5, 8, 10};
		
		if(maxKill.Length != maxLevel)
		{
			Debug.LogError("Kill limit array size must be the same as the maximum level defined in the class");
		}
	}
	
	public override void Disable()
	{
		base.Disable();
		
		Messenger.RemoveListener<GameObject>("StartMegaBomb", OnStartMegaBomb);
		Messenger.RemoveListener<GameObject>("EnemyDie", OnEnemyDie);
		Messenger.RemoveListener("StopMegaBomb", OnStopMegaBomb);
	}
	
	public override void Enable()
	{
		base.Enable();
		
		// Consumable slot value 1 is read as the M.O.A.B. here and in MotherOfBombs.
		moabEquipped = (levelData.armoryData.consumablesEquipped == 1);
		// Starting with the window closed means kills before the first bomb of a play do not
		// count.
		bombingStarted = false;
		killCount = 0;

		Messenger.AddListener<GameObject>("StartMegaBomb", OnStartMegaBomb);
		Messenger.AddListener<GameObject>("EnemyDie", OnEnemyDie);
		Messenger.AddListener("StopMegaBomb", OnStopMegaBomb);
	}
	
	public override string GetDescription()
	{
		return "Destroy any regular enemies using the M.O.A.B.";
	}
	
	public override string GetProgress()
	{
		if(moabEquipped)
		{
			return killCount.ToString() + " out of " + maxKill[levelAchieved].ToString() + " destroyed";
		}
		else
		{
			return "Please equip M.O.A.B. first";
		}
	}
	
	protected virtual void OnEnemyDie(GameObject enemyObj)
	{
		// Kills outside a bombing window are ignored. In this class the count is kept across
		// windows, so kills from several bombs add up.
		if(bombingStarted)
		{
			killCount++;
			
			// The broadcast fires once, on the kill that makes the count equal the target.
			if(killCount == maxKill[levelAchieved])
			{
				Messenger.Broadcast<Mission>("MissionAccomplished", this);
			}
		}
	}
	
	protected virtual void OnStartMegaBomb(GameObject bombObj)
	{
		bombingStarted = true;
	}
	
	protected virtual void OnStopMegaBomb()
	{
		bombingStarted = false;
	}
}
