/*
 * A Destroyer mission that forwards a kill to the base counter only when the dead enemy has an
 * EnemyFighter2 component. The targets are 5, 10 and 15 kills by level.
 */
using System;
using UnityEngine;

/// <summary>
/// CF-19 Destroyer.
/// </summary>
[Serializable]
public class CF19Destroyer : Destroyer {
	
	public CF19Destroyer () {
		name = "Q-19 Quicksilver Destroyer";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-cf19";
		
		maxKills = new int[] {5, 10, 15};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {	
		return "Destroy Q-19 Quicksilver Fighters in one play\n(Appears at wave 2)";
	}
	
	protected override void OnEnemyDie(GameObject enemyObj) {
		if (enemyObj.GetComponent<EnemyFighter2>())
			base.OnEnemyDie(enemyObj);
	}
}
