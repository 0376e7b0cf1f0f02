/*
 * A TimedDestroy mission limited to enemies that carry EnemyFighter3; other deaths never reach the
 * base timing logic. Each level, read through levelAchieved, pairs a kill count with a time
 * window: 2 in 5 s, 3 in 10 s, 4 in 15 s.
 */
using System;
using UnityEngine;

/// <summary>
/// CF-12 Timed Destroy. Destroy in a while..
/// </summary>
[Serializable]
public class CF12TimedDestroy : TimedDestroy {
	public CF12TimedDestroy () {
		name = "Fast Briccone-12 Destroyer";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-cf12";
		
		maxKills = new int[] {2, 3, 4};
		killInterval = new float[] {5.0f, 10.0f, 15.0f};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {	
		return "Destroy Briccone-12 Marine Ambushers within " + killInterval[levelAchieved].ToString() + " seconds\n(Appears at wave 4)";
	}
	
	protected override void OnEnemyDie (GameObject enemyObj) {
		if (enemyObj.GetComponent<EnemyFighter3>())
			base.OnEnemyDie(enemyObj);
	}
}
