/*
 * On Player-tagged contact, passes healthValue to the player's UpdateHealth and destroys itself.
 */
using UnityEngine;

public class HealthPack : Reward {
	public int healthValue;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			other.GetComponent<Player>().UpdateHealth(healthValue);
			Destroy(gameObject);
		}
	}

}
