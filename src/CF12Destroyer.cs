/*
 * A Destroyer mission that passes a kill event on to the base counter only when the dead enemy has
 * an EnemyFighter3 component. The kill targets are 5, 10 and 15 by level.
 */
using System;
using UnityEngine;

/// <summary>
/// CF-12 Destroyer.
/// </summary>
[Serializable]
public class CF12Destroyer : Destroyer {
	
	public CF12Destroyer () {
		name = "Briccone-12 Destroyer";
		difficulty = 1;
		medalReward = 1;
		maxLevel = 3;
		iconFilename = "icon-misson-destroyer-cf12";
		
		maxKills = new int[] {5, 10, 15};
		if (maxKills.Length != maxLevel) Debug.LogError("Killing limit array size must be the same as the maximum level defined in the class");				
	}
	
	public override string GetDescription() {	
		return "Destroy Briccone-12 Marine Ambushers in one play\n(Appears at wave 4)";
	}
	
	protected override void OnEnemyDie(GameObject enemyObj) {
		if (enemyObj.GetComponent<EnemyFighter3>())
			base.OnEnemyDie(enemyObj);
	}
}
