/*
 * Fades this object to fully transparent over one second and then destroys it, while drifting it
 * upward at 0.1 units per second.
 */
using UnityEngine;

public class FadeText : MonoBehaviour {
	private Transform myTransform;

	private void DestroyObject(){
		Destroy(this.gameObject);
	}

	void Start () {
		iTween.FadeTo(this.gameObject,iTween.Hash("alpha",0.0f,"time",1.0f,"oncomplete","DestroyObject"));
		myTransform = this.transform;
	}

	void Update () {
		myTransform.Translate(0,Time.deltaTime/10,0);
	}
}
