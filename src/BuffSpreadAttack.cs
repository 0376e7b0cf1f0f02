/*
 * On Player-tagged contact, starts spread attack for lifeSpan seconds, plays a sound, then
 * destroys itself.
 */
using UnityEngine;

public class BuffSpreadAttack : Reward {
	public float lifeSpan = 30.0f;
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			other.GetComponent<Player>().StartSpreadAttack(lifeSpan);
			AudioController.Play("Powerup Spread");
			Destroy(gameObject);
		}
	}
}
