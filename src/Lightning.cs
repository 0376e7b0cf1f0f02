/*
 * After at least three seconds of fixed time, each physics step has a 30% chance to spawn a
 * lightning effect and restart the wait.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

	public GameObject lightningEffect;
	private float tick=0.0f;
	private float minInterval  = 3.0f;
	
	void FixedUpdate () {
		
		tick += Time.fixedDeltaTime;
		
		if (tick > minInterval && (Random.value < 0.3f)) {
			GameObject.Instantiate(lightningEffect, new Vector3(0,0,120.0f), Quaternion.identity);
			
			tick = 0.0f;
		}
	}
}
