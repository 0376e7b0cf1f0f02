/*
 * A TimedDestroy mission that counts only enemies carrying EnemyFighter2; other deaths are
 * dropped. The targets, indexed by levelAchieved, are 2 kills in 5 s, 3 in 10 s and 4 in 15 s.
 */
using System;
using UnityEngine;

/// <summary>
/// Cf19 timed destroyer.
/// </summary>
[Serializable]
public class CF19TimedDestroy : TimedDestroy {
	public CF19TimedDestroy () {
		name = "Fast Q-19 Destroyer";
		difficulty = 3;
		medalReward = 3;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-cf19";
		
		maxKills = new int[] {2, 3, 4};
		killInterval = new float[] {5.0f, 10.0f, 15.0f};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {	
		return "Destroy Q-19 Quicksilver Fighters within " + killInterval[levelAchieved].ToString() + " seconds\n(Appears at wave 2)";
	}
	
	protected override void OnEnemyDie (GameObject enemyObj) {
		if (enemyObj.GetComponent<EnemyFighter2>())
			base.OnEnemyDie(enemyObj);
	}
}
