/*
 * Toggles rain on each wave change after the first. With a 35% chance it turns on the texture
 * animation, lightning and renderer, plays rain audio, picks a left or right tilt, darkens the
 * clouds and broadcasts Raining with that direction. Otherwise it turns them off, fades the audio,
 * restores the cloud colours saved at start and broadcasts RainingStop.
 */
using UnityEngine;

public class RainController : MonoBehaviour {

	private Color cloud1Color, cloud2Color, cloud3Color, cloudFrontColor, cloudBackColor;
	private int direction;

	public GameObject cloud1, cloud2, cloud3, cloudFront, cloudBack;

	private AnimatedTexture animationController;
	private Lightning lightning;

	private void OnWaveChange(int waveNumber){
		if(waveNumber > 1){
			//Only go with 35% chance
			if(Random.value < 0.35f){
				animationController.enabled = true;
				lightning.enabled = true;
				
				renderer.enabled = true;

				AudioController.Play("Rain");
		
				if(Random.value < 0.5f){
					direction = 0;//Left
					transform.eulerAngles = new Vector3(-7.5f, 180f, 0f);
				}else{
					direction = 1;//Right
					transform.eulerAngles = new Vector3(7.5f, 0f, 0f);
				}
				
				cloudBack.renderer.material.SetColor("_Color", new Color(0.375f, 0.375f, 0.375f ));
				cloudFront.renderer.material.SetColor("_Color", new Color(0.3f, 0.3f, 0.3f, 0.5f));

				Messenger.Broadcast("Raining", direction);
			}else{
				animationController.enabled = false;
				lightning.enabled = false;

				renderer.enabled = false;

				AudioController.Stop("Rain", 1f);

				cloudBack.renderer.material.SetColor("_Color", cloudBackColor);
				cloudFront.renderer.material.SetColor("_Color", cloudFrontColor);

				Messenger.Broadcast("RainingStop");
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		animationController = GetComponent<AnimatedTexture>();
		animationController.enabled = false;
		lightning = GetComponent<Lightning>();
		lightning.enabled = false;

		renderer.enabled = false;

		// Nothing changes until a WaveChange message arrives, and wave 1 leaves the rain state as
		// it is.
		Messenger.AddListener<int>("WaveChange", OnWaveChange);

		// Only RGB is kept, so restoring later sets alpha to 1 rather than the material's starting
		// alpha.
		Color tmpColor = cloudBack.renderer.material.GetColor("_Color");
		cloudBackColor = new Color(tmpColor.r, tmpColor.g, tmpColor.b);
		tmpColor = cloudFront.renderer.material.GetColor("_Color");
		cloudFrontColor = new Color(tmpColor.r, tmpColor.g, tmpColor.b);
		
	}
}
