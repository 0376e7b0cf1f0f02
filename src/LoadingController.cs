/*
 * Shows a random telegram and staged loading text while the Game scene loads additively, then
 * holds the game until the player taps. Start picks the telegram and yields on the async load.
 * When the load finishes, Start nearly stops time and hides the pause button it finds on the
 * GUI-tagged object. Update maps load progress to status text. Once loading is done, a Fire1 press
 * restores the pause button and normal time and removes this loader.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {
	
	AsyncOperation loadingProcess;
	GameObject pauseButton;
	
	public UILabel loadingText;
	public UILabel telegramText;
	
	/// <summary>
	/// Randomize the telegram at the beginning of loading.
	/// </summary>
	void RandomizeTelegram () {
		// Random.Range with int bounds excludes the upper one, so this picks 0, 1 or 2, one per
		// case.
		switch (Random.Range(0,3)) {
		case 0 :
			telegramText.text = "Urgent STOP We are under heavy fire from enemy squadron STOP Please send reinforcements as soon as possible STOP Our survival depends on it END\n\nMajor General Rocky Wallace";
		break;
		case 1 :
			telegramText.text = "Urgent STOP Enemy reconnaissance planes have been spotted near base STOP Send your best pilot STOP Mission details to follow soon END\n\nLieutenant General DD Edwards";
		break;
		case 2 :
			telegramText.text = "Urgent STOP Squadron requires your best pilot for a series of special missions STOP Send as soon as possible STOP We will forever be grateful END\n\nGeneral Anton Jackson";
		break;
		}
	}
	
	// Use this for initialization
	IEnumerator Start () {
		Application.backgroundLoadingPriority = ThreadPriority.High;
	
		RandomizeTelegram();
		
		loadingProcess = Application.LoadLevelAdditiveAsync("Game");
		yield return loadingProcess;
	
		// Pause the game after loading is complete. Display a "press to continue" label.
		Time.timeScale = 0.000001f;
		pauseButton = GameObject.FindGameObjectWithTag("GUI").GetComponent<GUIInterface>().btnPause;
		pauseButton.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (loadingProcess.isDone && Input.GetButton("Fire1")) {
			// pauseButton is assigned only after Start's yield returns, so until then a tap is
			// ignored.
			if (pauseButton) {
				pauseButton.SetActive(true);
				Time.timeScale = 1;
			
				Destroy(gameObject);
			}
		}
		else {
			// Example: a progress of 0.75 passes the first two checks and shows the runway text;
			// only a progress of 1.0 or more reaches the tap prompt.
			if (loadingProcess.progress < 0.5f)
				loadingText.text = "Refueling plane..";
			else if (loadingProcess.progress >= 0.5f && loadingProcess.progress < 0.7f)
				loadingText.text = "Reloading ammo..";
			else if (loadingProcess.progress >= 0.7f && loadingProcess.progress < 0.8f)
				loadingText.text = "Preparing runway..";
			else if (loadingProcess.progress >= 0.8f && loadingProcess.progress < 1.0f)
				loadingText.text = "Starting engine..";
			else
				loadingText.text = "TAP ANYWHERE TO CONTINUE"; 
		}
		
	}
}
