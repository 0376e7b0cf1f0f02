/*
 * On player contact, adds gold scaled 10% per wave past the first: 10 gold at wave 3 gives 12.
 */
using UnityEngine;

public class Coin : Reward {
	public int goldValue;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			levelData.scoreData.UpdateGold(Mathf.RoundToInt(goldValue*(1 + (levelData.scoreData.wave-1)/10f)));
			AudioController.Play("Coins");
			Destroy(gameObject);
		}
	}
}
