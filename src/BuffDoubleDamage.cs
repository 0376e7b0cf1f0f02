/*
 * On Player-tagged contact, starts double damage for lifeSpan seconds, plays a sound, then
 * destroys itself.
 */
using UnityEngine;

public class BuffDoubleDamage : Reward {
	public float lifeSpan = 30.0f;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			other.GetComponent<Player>().StartDoubleDamage(lifeSpan);
			AudioController.Play("Powerup Double");
			Destroy(gameObject);
		}
	}
}
