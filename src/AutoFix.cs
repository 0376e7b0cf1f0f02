/*
 * Stretches this object's x scale by the screen width relative to a 16:9 frame, e.g. 1920×1080
 * gives 1.0 and 2400×1080 gives 1.25.
 */
using UnityEngine;

public class AutoFix : MonoBehaviour {
	// Use this for initialization
	void Start () {
		float widthRatio = (float)Screen.width;
		float screenHeight =(float)Screen.height;
		widthRatio = widthRatio / ((16.0f/9.0f) * screenHeight);
		transform.localScale = new Vector3(widthRatio, 1, 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
