/*
 * Base for pickups: Awake finds the GameController's LevelInfo, FixedUpdate moves it toward
 * negative z at speed units per second while isRunning, and it destroys itself after 15 seconds.
 */
using UnityEngine;

public abstract class Reward : MonoBehaviour {
	
	protected LevelInfo levelData;
	protected Transform myTransform;
	
	public bool isRunning = true;
	public float speed = 5.0f;
	
	void Awake () {
		levelData = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>();
	}
	
	void FixedUpdate () {
		if(isRunning)
			myTransform.Translate(0, 0, -Time.deltaTime * speed);
	}
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		isRunning = true;

		Destroy(gameObject, 15.0f);
	}
}
