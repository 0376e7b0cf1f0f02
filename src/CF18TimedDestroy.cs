/*
 * A TimedDestroy mission that counts only enemies carrying EnemyFighter1. The targets, indexed by
 * levelAchieved, are 2 kills in 5 s, 3 in 10 s and 4 in 15 s.
 */
using System;
using UnityEngine;

/// <summary>
/// Cf18 timed destroyer.
/// </summary>
[Serializable]
public class CF18TimedDestroy : TimedDestroy {
	public CF18TimedDestroy () {
		name = "Fast CRC-18 Destroyer";
		difficulty = 2;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-cf18";
		
		maxKills = new int[] {2, 3, 4};
		killInterval = new float[] {5.0f, 10.0f, 15.0f};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {	
		return "Destroy CRC-18 Assault Fighters within " + killInterval[levelAchieved].ToString() + " seconds";
	}
	
	protected override void OnEnemyDie (GameObject enemyObj) {
		if (enemyObj.GetComponent<EnemyFighter1>())
			base.OnEnemyDie(enemyObj);
	}
}
