/*
 * After at least three seconds of fixed time, each physics step has a 30% chance to spawn a
 * lightning effect and restart the wait.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

	public GameObject lightningEffect;
	private float tick=0.0f;
	private float lifeTime  = 3.0f;
	
	void FixedUpdate () {
		
		tick += Time.fixedDeltaTime;
		
		if (tick > lifeTime && (Random.value < 0.3f)) {
			Vector3 tempVec = new Vector3(0,0,120.0f);
			
			GameObject.Instantiate(lightningEffect, tempVec, Quaternion.identity);
			
			tick = 0.0f;
		}
	}
}
