/*
 * Runs a screen-wide bomb as a chain of iTween callbacks. Start fades the GUI fade layer in to
 * white, Bombing damages every enemy and starts the fade back out, and DestroyBomb ends the bomb.
 * StartMegaBomb and StopMegaBomb are broadcast at the two ends. The fade sprite and GUI data are
 * looked up once in Start and shared by the callbacks.
 */
using UnityEngine;

public class MegaBomb : MonoBehaviour {
	
	public float damage;
	private GameObject[] enemies;
	public float fadeSpeed;
	
	private UISprite filledSprite;
	private GUIInterface guiData;
	
	// Use this for initialization
	void Start () {
		// Fade out
		guiData = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>().guiData;
		guiData.fadeLayer.enabled = true;
		filledSprite = guiData.fadeLayer;
		
		Messenger.Broadcast<GameObject>("StartMegaBomb", gameObject);
		filledSprite.color = Color.white;
		// iTween calls Fading with each value from 0 to 1, then Bombing at the end, both by method
		// name, so renaming them breaks the chain.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "speed", fadeSpeed, "onupdate", "Fading", "oncomplete", "Bombing"));
		
		Camera.main.GetComponent<CameraShake>().Shake(2.0f,3.5f,0.5f);
	}
	
	private void Bombing () {
		// When the fade is complete, fade back in and damage every enemy.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "speed", fadeSpeed, "delay", 0.5f, "onupdate", "Fading", "oncomplete", "DestroyBomb"));
		
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies) {
			// Enemies whose name contains BossArado take four times the damage: with damage 50,
			// UpdateHealth gets -200 instead of -50.
			if (enemy.name.Contains("BossArado")) {
				enemy.GetComponent<Enemy>().UpdateHealth((-1)*damage*4);
			}
			else {
				enemy.GetComponent<Enemy>().UpdateHealth((-1)*damage);
			}
		}
	}
	
	private void DestroyBomb () {
		Messenger.Broadcast("StopMegaBomb");
		guiData.fadeLayer.enabled = false;
		Destroy(gameObject);
	}
	
	private void Fading (float newAlpha) {
		// Clamp01 keeps each tweened value inside the 0 to 1 alpha range.
		filledSprite.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(newAlpha));
	}
}
