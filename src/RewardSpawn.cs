/*
 * Serializable spawner that, given a target object and the level, may drop one random buff with
 * powerupProbability chance, then drops howManyCoins random coins and adds each coin's goldValue
 * to the score's spawnCoins tally. Positions come from the first available source: a random point
 * inside the renderer bounds of the target's child named base, a box from the player's movement
 * and height limits at the target's z, or x between 0 and 9 at y 0 and the target's z.
 */
using UnityEngine;

[System.Serializable]
public class RewardSpawn {
	private GameObject playerObj;
	private LevelInfo levelData;
	private Transform bodyBounds;
	private Player playerData;

	private GameObject go;

	public GameObject[] buffs, coins;

	public float powerupProbability = 0.4f;
	public int howManyCoins = 1;

	private void RandomizeSpawn(){
		//Randomize buff
		if(buffs.Length > 0 && Random.value < powerupProbability){
			int index = Random.Range(0, buffs.Length);
			SpawnAReward(buffs[index]);
		}
	
		//Randomize coins and increase Metric
		if(coins.Length > 0){
			for(int i=0;i<howManyCoins;i++){
				int index = Random.Range(0, coins.Length);
				SpawnAReward(coins[index]);
				//Increase spawnCoins value
				levelData.scoreData.spawnCoins += coins[index].GetComponent<Coin>().goldValue;
			}
		}
	}
	
	private void SpawnAReward(GameObject reward){
		//If bodyBounds is found
		if(bodyBounds){
			Object.Instantiate(reward, 
			                   new Vector3 (
								Random.Range(bodyBounds.renderer.bounds.min.x, bodyBounds.renderer.bounds.max.x), 
								Random.Range(bodyBounds.renderer.bounds.min.y, bodyBounds.renderer.bounds.max.y), 
								Random.Range(bodyBounds.renderer.bounds.min.z, bodyBounds.renderer.bounds.max.z)), 
								Quaternion.identity);
		}
		//if No body found, player exist, spawn relative to Player movementLimit
		else if (playerData){				
			Object.Instantiate(reward, 
			                   new Vector3(Random.Range(-playerData.movementLimit, playerData.movementLimit), Random.Range(-playerData.heightLimit, playerData.heightLimit), go.transform.position.z), 
			                   Quaternion.identity);
		}
		//Spawn relative to hardcoded game bounds
		else{
			Object.Instantiate(reward, new Vector3(Random.Range(-0f, 9f), 0f, go.transform.position.z), Quaternion.identity);
		}
	}

	/// <summary>
	/// This is the entry point: it sets go, levelData and playerData, which the private spawn
	/// methods read, before spawning.
	/// </summary>
	public void SpawnReward (GameObject target, LevelInfo gameController){
		go = target;
		levelData = gameController;
		playerData = levelData.playerData;
		bodyBounds = go.transform.FindChild("base");

		RandomizeSpawn ();

	}
}
