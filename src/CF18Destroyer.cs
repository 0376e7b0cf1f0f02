/*
 * A Destroyer mission that forwards a kill to the base counter only when the dead enemy has an
 * EnemyFighter1 component. The targets are 5, 10 and 15 kills by level.
 */
using System;
using UnityEngine;

/// <summary>
/// CF-18 Destroyer.
/// </summary>
[Serializable]
public class CF18Destroyer : Destroyer {
	public CF18Destroyer () {
		name = "CRC-18 Destroyer";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-cf18";
		
		maxKills = new int[] {5, 10, 15};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {	
		return "Destroy CRC-18 Assault Fighters in one play";
	}
	
	protected override void OnEnemyDie (GameObject enemyObj) {
		if (enemyObj.GetComponent<EnemyFighter1>())
			base.OnEnemyDie(enemyObj);
	}
}
