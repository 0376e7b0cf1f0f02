/*
 * Drives the in-game HUD from Messenger events. OnEnable subscribes the handlers and OnDisable
 * unsubscribes them, and each handler updates a label, the health bar, a power-up icon or the
 * pause overlay from the event value and the shared LevelInfo. Every power-up follows the same
 * three steps: Start shows its icon and cancels any blink still running, AboutToStop blinks the
 * icon for the given seconds, and Stop hides it. Start hides the overlays and icons, fills the
 * gold and medal labels, shows the equipped consumable button and plays the intro animation.
 */
using UnityEngine;
using System.Collections;

public class GUIInterface : MonoBehaviour {
	public GameObject tutorialX;
	public GameObject tutorialY;
	public GameObject tutorialComplete;
	public GameObject tutorialShootJoypad;
	public GameObject tutorialShoot;
	public GameObject tutorialJoypad;
	public GameObject doubleDamageIndicator;
	public GameObject invincibleIndicator;
	public GameObject spreadShotIndicator;
	public UISprite fadeLayer;
	private CoroutineBase doubleDamageStopCoroutine;
	[HideInInspector] public LevelInfo levelData;
	//These variables are to make sure if the effect is replaced by the player by picking another one,
	//the blinking corouitine that was waiting to finish the icon will be destroyed immediately if the condition is met
	private CoroutineBase spreadShotStopCoroutine;
	private CoroutineBase homingMissileStopCoroutine;
	private CoroutineBase invincibleStopCoroutine;
	public GameObject joystickLeft;
	public GameObject joystickRight;
	public GameObject homingMissileIndicator;
	public GameObject pauseCalibrateText;
	public GameObject pauseCalibrateButton;
	public GameObject UIBg;
	//this variable is the live bar that you see in the GUI. it is important for it to be accessible outside the class to update the value according to the player health
	public UIProgressBar healthBar;
	public GameObject killsText;
	public GameObject waveText;
	public GameObject goldText;
	public WarningSplash warningController;
	public GameObject leftAnchor;
	public GameObject rightAnchor;
	public GameObject centerAnchor;
	public GameObject btnPause;
	public GameObject btnRepair;
	public GameObject ammoText;
	public GameObject pauseMenu;
	public GameObject buttonHalo;
	public GameObject medalsText;
	public GameObject btnFlare;
	public GameObject btnBomb;

	/// <summary>
	/// Seconds the fade layer's alpha takes to rise from 0 to 1 in IntroAnim.
	/// </summary>
	public float introAnimLength = 3;
	
	void Awake(){
		// The lookup only runs when the field is unset, so a reference assigned before Awake is
		// kept. It needs an object tagged GameController that carries a LevelInfo.
		if(!levelData)
			levelData = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>();
	}
	
	/// <summary>
	/// Toggles the icon every 0.25 seconds until timer seconds pass, then leaves it hidden. For
	/// example, a 2 second timer toggles it eight times before the final hide.
	/// </summary>
	IEnumerable BlinkIndicator(GameObject indicator, float timer){
		float startingTime = Time.time;
		while(Time.time < startingTime + timer){
			if(indicator.activeSelf)
				indicator.SetActive(false);
			else
				indicator.SetActive(true);
			yield return new CoroutineManager.WaitForSeconds(0.25f);
		}
		indicator.SetActive(false);
	}
	
	void EquipSpecial(){
		// Values 1, 2 and 3 pick the bomb, repair and flare buttons and check consumables slots 0,
		// 1 and 2. A button and the ammo label appear only when that slot holds at least one item,
		// and any other value shows neither.
		switch(levelData.armoryData.consumablesEquipped){
			case 1:
				if(levelData.armoryData.consumablesAmount[0] > 0){
					btnBomb.SetActive(true);
					ammoText.SetActive(true);
				}
				break;
			case 2:
				if(levelData.armoryData.consumablesAmount[1] > 0){
					btnRepair.SetActive(true);
					ammoText.SetActive(true);
				}
				break;
			case 3:
				if(levelData.armoryData.consumablesAmount[2] > 0){
					btnFlare.SetActive(true);
					ammoText.SetActive(true);
				}
				break;
		}
	}
	
	void IntroAnim(){
		// The center anchor slides in from 200 units above, over one second, after a 0.25 second
		// delay.
		iTween.MoveFrom(centerAnchor,iTween.Hash("y",centerAnchor.transform.position.y+200,"time",1f,"delay",0.25f,"easetype",iTween.EaseType.easeInOutExpo));
		// ValueTo feeds a linear 0-to-1 value to UpdateAlpha on each update, darkening the fade
		// layer over introAnimLength seconds.
		iTween.ValueTo(this.gameObject,iTween.Hash("from",0f,"to",1f,"time",introAnimLength,"easetype",iTween.EaseType.linear,"onupdate","UpdateAlpha"));
	}
	
	void OnDisable(){
		try{
			// These removals mirror the subscriptions in OnEnable and use the same event names and
			// handler signatures.
			Messenger.RemoveListener<float>("PlayerTakingDamage",OnPlayerHealthChange);
			Messenger.RemoveListener<float>("PlayerGainHealth",OnPlayerHealthChange);
	    	Messenger.RemoveListener<int>("ReceiveGold",OnGoldChange);
	    	Messenger.RemoveListener<int>("WaveChange",OnWaveChange);
	    	Messenger.RemoveListener<bool>("PauseButtonPress",OnPauseButtonPress);
	    	Messenger.RemoveListener<GameObject>("EnemyDie", OnEnemyDie);
			Messenger.RemoveListener<Mission>("MissionAccomplished",OnMissionAccomplished);
			Messenger.RemoveListener<float>("PlayerInvincibilityStart",OnPlayerInvincibilityStart);
			Messenger.RemoveListener<float>("PlayerInvincibilityAboutToStop",OnPlayerInvincibilityAboutToStop);
			Messenger.RemoveListener("PlayerInvincibilityStop",OnPlayerInvincibilityStop);			
			Messenger.RemoveListener<float>("PlayerSpreadAttackStart",OnPlayerSpreadAttackStart);
			Messenger.RemoveListener<float>("PlayerSpreadAttackAboutToStop",OnPlayerSpreadAttackAboutToStop);
			Messenger.RemoveListener("PlayerSpreadAttackStop",OnPlayerSpreadAttackStop);
			Messenger.RemoveListener<float>("PlayerDoubleDamageStart",OnPlayerDoubleDamageStart);
			Messenger.RemoveListener<float>("PlayerDoubleDamageAboutToStop",OnPlayerDoubleDamageAboutToStop);
			Messenger.RemoveListener("PlayerDoubleDamageStop",OnPlayerDoubleDamageStop);
			Messenger.RemoveListener<float>("PlayerHomingMissileStart",OnPlayerHomingMissileStart);
			Messenger.RemoveListener<float>("PlayerHomingMissileAboutToStop",OnPlayerHomingMissileAboutToStop);
			Messenger.RemoveListener("PlayerHomingMissileStop",OnPlayerHomingMissileStop);			
		}catch(Messenger.ListenerException e){
			// If a removal throws, the removals after it are skipped; the exception is logged and
			// Messenger.Cleanup is called instead.
			Debug.Log("Cannot remove some listeners.\n" + e.Message);
			Messenger.Cleanup();
		}
	}

	void OnEnable() {
    	Messenger.AddListener<float>("PlayerTakingDamage",OnPlayerHealthChange);
		// Damage and healing share one handler, which reads health from the player rather than
		// from the event value.
		Messenger.AddListener<float>("PlayerGainHealth",OnPlayerHealthChange);
    	Messenger.AddListener<int>("ReceiveGold",OnGoldChange);
    	Messenger.AddListener<int>("WaveChange",OnWaveChange);
    	Messenger.AddListener<bool>("PauseButtonPress",OnPauseButtonPress);
		Messenger.AddListener<GameObject>("EnemyDie",OnEnemyDie);
		Messenger.AddListener<Mission>("MissionAccomplished",OnMissionAccomplished);
		Messenger.AddListener<float>("PlayerInvincibilityStart",OnPlayerInvincibilityStart);
		Messenger.AddListener<float>("PlayerInvincibilityAboutToStop",OnPlayerInvincibilityAboutToStop);
		Messenger.AddListener("PlayerInvincibilityStop",OnPlayerInvincibilityStop);		
		Messenger.AddListener<float>("PlayerSpreadAttackStart",OnPlayerSpreadAttackStart);
		Messenger.AddListener<float>("PlayerSpreadAttackAboutToStop",OnPlayerSpreadAttackAboutToStop);
		Messenger.AddListener("PlayerSpreadAttackStop",OnPlayerSpreadAttackStop);
		Messenger.AddListener<float>("PlayerDoubleDamageStart",OnPlayerDoubleDamageStart);
		Messenger.AddListener<float>("PlayerDoubleDamageAboutToStop",OnPlayerDoubleDamageAboutToStop);
		Messenger.AddListener("PlayerDoubleDamageStop",OnPlayerDoubleDamageStop);
		Messenger.AddListener<float>("PlayerHomingMissileStart",OnPlayerHomingMissileStart);
		Messenger.AddListener<float>("PlayerHomingMissileAboutToStop",OnPlayerHomingMissileAboutToStop);
		Messenger.AddListener("PlayerHomingMissileStop",OnPlayerHomingMissileStop);
	}
	
	void OnEnemyDie(GameObject theEnemy){
		// The count comes from the score data, not from the enemy passed with the event.
		killsText.GetComponent<DisplayKills>().OnChange(levelData.scoreData.kills);
	}
	
	void OnGoldChange(int newGold){
		// Shows the stored gold plus the amount just received; for example, 120 stored and 30
		// received shows 150.
		goldText.GetComponent<UILabel>().text = (levelData.armoryData.playerGold + newGold).ToString();
	}

	void OnMissionAccomplished(Mission theMission){
		// The medal total adds the recorded medals, this session's medals and the new mission's
		// reward; for example, 40 + 3 + 2 shows 45.
		medalsText.GetComponent<UILabel>().text = (levelData.recordsData.totalMedals + levelData.scoreData.medals + theMission.medalReward).ToString();
		buttonHalo.SetActive(true);
		warningController.StartMessage(8);
	}
	
	void OnPauseButtonPress(bool state){
		if(state){
			// The fade layer is enabled and set to black at 0.3 alpha behind the pause menu.
			fadeLayer.enabled = true;
			UpdateAlpha(0.3f);
			buttonHalo.SetActive(false);
			pauseMenu.SetActive(true);
			// The two joysticks are hidden while paused, and shown again on resume, only when
			// selectedControl is 0.
			if(levelData.scoreData.selectedControl == 0){
				joystickLeft.SetActive(false);
				joystickRight.SetActive(false);
			}
		}		
		else{
			fadeLayer.enabled = false;
			pauseMenu.SetActive(false);
			if(levelData.scoreData.selectedControl == 0){
				joystickLeft.SetActive(true);
				joystickRight.SetActive(true);
			}
		}
	}
	
	void OnPlayerDoubleDamageAboutToStop(float time){
		doubleDamageStopCoroutine = CoroutineManager.StartCoroutine(BlinkIndicator(doubleDamageIndicator,time));
	}
	
	void OnPlayerDoubleDamageStart(float time){
		// A pending blink is cancelled first. Otherwise it would keep toggling the icon and hide
		// it when its timer ran out, even though the renewed effect is active.
		if(doubleDamageStopCoroutine != null && !doubleDamageStopCoroutine.isFinished){
			CoroutineManager.DestroyCoroutine(doubleDamageStopCoroutine);
		}
		doubleDamageIndicator.SetActive(true);
		warningController.StartMessage(5);
	}

	void OnPlayerDoubleDamageStop(){
		doubleDamageIndicator.SetActive(false);
	}
	
	void OnPlayerHealthChange(float healthModifier){
		Player player = levelData.playerData;
		// InverseLerp maps health onto 0..1 and clamps it; for example, 30 of 120 original health
		// gives 0.25, and health below zero shows as 0.
		healthBar.value = Mathf.InverseLerp(0,player.originHealth,player.health);
	}	
	
	void OnPlayerHomingMissileAboutToStop(float time){
		homingMissileStopCoroutine = CoroutineManager.StartCoroutine(BlinkIndicator(homingMissileIndicator,time));
	}
	
	void OnPlayerHomingMissileStart(float time){
		// Same cancellation of a pending blink as for double damage.
		if(homingMissileStopCoroutine != null && !homingMissileStopCoroutine.isFinished){
			CoroutineManager.DestroyCoroutine(homingMissileStopCoroutine);
		}
		homingMissileIndicator.SetActive(true);
		warningController.StartMessage(7);
	}

	void OnPlayerHomingMissileStop(){
		homingMissileIndicator.SetActive(false);
	}	
	
	void OnPlayerInvincibilityAboutToStop(float time){
		invincibleStopCoroutine = CoroutineManager.StartCoroutine(BlinkIndicator(invincibleIndicator,time));
	}
	
	void OnPlayerInvincibilityStart(float time){
		// Same cancellation of a pending blink as for double damage.
		if(invincibleStopCoroutine != null && !invincibleStopCoroutine.isFinished){
			CoroutineManager.DestroyCoroutine(invincibleStopCoroutine);
		}
		invincibleIndicator.SetActive(true);
		warningController.StartMessage(6);
	}
	
	void OnPlayerInvincibilityStop(){
		invincibleIndicator.SetActive(false);
	}
	
	void OnPlayerSpreadAttackAboutToStop(float time){
		spreadShotStopCoroutine = CoroutineManager.StartCoroutine(BlinkIndicator(spreadShotIndicator,time));
	}
	
	void OnPlayerSpreadAttackStart(float time){
		// Same cancellation of a pending blink as for double damage.
		if(spreadShotStopCoroutine != null && !spreadShotStopCoroutine.isFinished){
			CoroutineManager.DestroyCoroutine(spreadShotStopCoroutine);
		}
		spreadShotIndicator.SetActive(true);
		warningController.StartMessage(4);
	}
	
	void OnPlayerSpreadAttackStop(){
		spreadShotIndicator.SetActive(false);
	}
	
	void OnWaveChange(int newWave){
		waveText.GetComponent<UILabel>().text = newWave.ToString();
	}
	
	public string SpaceyNumber(int number, int maxChar) {
		string theString = string.Empty;
		int current = number;
		// Rejects numbers with more than maxChar digits: with maxChar 3, 1000 / 1000 is 1, so it
		// logs an error and returns null.
		if(number / (int)(Mathf.Pow(10f,maxChar)) < 1){
			// Digits are taken from the highest place down and zero-padded; for example, 42 with
			// maxChar 3 gives "0 4 2".
			for(int i=maxChar-1;i >= 0;i--) {
				int digit = current / ((int)Mathf.Pow(10f,i));
				current = current % ((int)Mathf.Pow(10f,i));
				// The last digit gets no trailing space.
				if(i == 0)
					theString += digit.ToString();
				else
					theString += (digit.ToString() + " ");
			}	
			return theString;
		}
		Debug.LogError("Number exceeds maximum character");
		return null;
	}

	void Start () {
		fadeLayer.enabled = false;
		pauseMenu.SetActive(false);
		tutorialX.SetActive(false);
		tutorialY.SetActive(false);
		tutorialShoot.SetActive(false);
		tutorialComplete.SetActive(false);
		doubleDamageIndicator.SetActive(false);
		spreadShotIndicator.SetActive(false);
		invincibleIndicator.SetActive(false);
		homingMissileIndicator.SetActive(false);
		buttonHalo.SetActive(true);
		// These labels are filled once here; later values arrive through the Messenger handlers.
		goldText.GetComponent<UILabel>().text = levelData.scoreData.gold.ToString();
		medalsText.GetComponent<UILabel>().text = levelData.recordsData.totalMedals.ToString();
		// EquipSpecial and IntroAnim run last, after every icon and overlay has been reset.
		EquipSpecial();
		IntroAnim();
	}
	
	void UpdateAlpha(float alpha){
		// The layer is always black and only its alpha changes, clamped to 0..1.
		fadeLayer.color = new Color(0, 0, 0, Mathf.Clamp01(alpha));
	}
}
