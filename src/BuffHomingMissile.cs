/*
 * On Player-tagged contact, starts homing missiles for lifeSpan seconds, plays a sound, then
 * destroys itself.
 */
using UnityEngine;

public class BuffHomingMissile : Reward {
	public float lifeSpan = 30.0f;
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			other.GetComponent<Player>().StartHomingMissile(lifeSpan);
			AudioController.Play("Powerup Missile");
			Destroy(gameObject);
		}
	}
}
