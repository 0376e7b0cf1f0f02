/*
 * A trigger volume that pulls power-ups toward its own position. Entering stops a power-up's own
 * Reward movement, staying moves it at magnetSpeed per second, and leaving hands movement back.
 * Enemy bullets leaving the volume play a fly-by sound half the time.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {
	
	public float magnetSpeed;
	
	void OnTriggerEnter (Collider other) {
		
		if (other.tag == "Powerup") {
			other.GetComponent<Reward>().isRunning = false;
		}
	}
	
	void OnTriggerExit(Collider other) {
		
		if (other.tag == "Powerup") {			
			other.GetComponent<Reward>().isRunning = true;
		}
		else if (other.tag == "EnemyBullet") {
			if (Random.value > 0.5f) AudioController.Play("Bullet Fly By");
		}
	}
	
	void OnTriggerStay(Collider other) {
		
		if (other.tag == "Powerup") {
	        other.transform.position = Vector3.MoveTowards(other.transform.position, transform.position, magnetSpeed * Time.deltaTime);
		}
	}
}
