/*
 * Persistent singleton that moves the armory, options, mission and player-record components on its
 * own object to and from Easy Save 2 keys. On Start it either loads all four groups or, when
 * resetSaveGame is set, writes the values the components hold over the stored ones. Each load
 * needs every key of its group to exist; otherwise it logs and keeps or resets values. Arrays from
 * older saves are grown to the current sizes, and save methods catch ES2Exception and only log it.
 */
using UnityEngine;

public class SaveGameController : MonoBehaviour {

	//Private variables
	private PlayerRecords playerRecords;
	/// <summary>
	/// Component references cached in Awake from this same GameObject; the load and save methods
	/// assume they exist.
	/// </summary>
	private ArmoryStatus armoryStatus;
	private SavedOptions savedOptions;
	private SavedMissions savedMissions;

	//DEBUG-----------------------
	public bool overrideMissions = false;
	public bool resetSaveGame = false;
	public bool overridePlayerRecords = false;
	public bool overrideGameOptions = false;
	public bool overrideArmoryStatus = false;
	//-----------------------------
	
	//singleton
	private static SaveGameController _instance = null;	
	/// <summary>
	/// Any later copy destroys its own GameObject, so only the first instance survives scene loads;
	/// only that instance caches components and sets the save location.
	/// </summary>
	private void Awake(){
		if(_instance != null){
			DestroyObject(gameObject);
		}else{
			_instance = this;

			DontDestroyOnLoad(gameObject);

			// Every ES2 key below is therefore stored in PlayerPrefs, despite the .sav names.
			ES2GlobalSettings.defaultSaveLocation = ES2.SaveLocation.PlayerPrefs;

			armoryStatus = GetComponent<ArmoryStatus>();
			playerRecords = GetComponent<PlayerRecords>();
			savedOptions = GetComponent<SavedOptions>();
			savedMissions = GetComponent<SavedMissions>();
	
		}
	}

	/// <summary>
	/// Clears the bought and equipped flags at indices 0 to 6 and resets the equipped consumable;
	/// both arrays must hold at least seven entries, and later entries, consumable amounts and
	/// pilot unlocks are left untouched.
	/// </summary>
	public void UnequipAllPurchase(){
		armoryStatus.itemEquipped[0] = false;
		armoryStatus.itemEquipped[1] = false;
		armoryStatus.itemEquipped[2] = false;
		armoryStatus.itemEquipped[3] = false;
		armoryStatus.itemEquipped[4] = false;
		armoryStatus.itemEquipped[5] = false;
		armoryStatus.itemEquipped[6] = false;

		armoryStatus.itemBought[0] = false;
		armoryStatus.itemBought[1] = false;
		armoryStatus.itemBought[2] = false;
		armoryStatus.itemBought[3] = false;
		armoryStatus.itemBought[4] = false;
		armoryStatus.itemBought[5] = false;
		armoryStatus.itemBought[6] = false;

		//Reset the equipped consumable
		armoryStatus.consumablesEquipped = 0;
	}
	
	//Load armory status
	public void LoadArmoryStatus(){
		
		Debug.Log("Loading Armory Status");

		// The load runs only when all six armory keys exist; if any one is missing, purchases and
		// gold are reset instead.
		if(!overrideArmoryStatus){
			//Load the data from file
			if(ES2.Exists("itemBought.sav") && ES2.Exists("itemEquipped.sav") && ES2.Exists("consumablesAmount.sav") && 
			   ES2.Exists("consumablesEquipped.sav") && ES2.Exists("playerGold.sav") && ES2.Exists("pilotUnlocked.sav")){
				// Each array's current length is taken before the loaded array replaces it, so a
				// shorter saved array, e.g. 5 stored flags against 7 now, is grown to 7 with the
				// new slots false or 0; longer saved arrays are kept as loaded.
				try{
					//Bought is first true/false data
					int tmpSize = armoryStatus.itemBought.Length;

					armoryStatus.itemBought = ES2.LoadArray<bool> ("itemBought.sav");

					//Player old save data
					if(armoryStatus.itemBought.Length < tmpSize){
						System.Array.Resize(ref armoryStatus.itemBought, tmpSize);
					}

					tmpSize = armoryStatus.itemEquipped.Length;
					armoryStatus.itemEquipped = ES2.LoadArray<bool> ("itemEquipped.sav");

					//Player old save data
					if(armoryStatus.itemEquipped.Length < tmpSize){
						System.Array.Resize(ref armoryStatus.itemEquipped, tmpSize);
					}

					tmpSize = armoryStatus.consumablesAmount.Length;
					armoryStatus.consumablesAmount = ES2.LoadArray<int> ("consumablesAmount.sav");

					//Player old save data
					if(armoryStatus.consumablesAmount.Length < tmpSize){
						System.Array.Resize(ref armoryStatus.consumablesAmount, tmpSize);
					}

					armoryStatus.consumablesEquipped = ES2.Load<int>("consumablesEquipped.sav");

					armoryStatus.playerGold = ES2.Load<int>("playerGold.sav");

					tmpSize = armoryStatus.pilotUnlocked.Length;
					armoryStatus.pilotUnlocked = ES2.LoadArray<bool> ("pilotUnlocked.sav");

					//Player old save data
					if(armoryStatus.pilotUnlocked.Length < tmpSize){
						System.Array.Resize(ref armoryStatus.pilotUnlocked, tmpSize);
					}

				}catch(ES2Exception e){
					// A read failure partway leaves the fields loaded before it in place; only
					// purchases and gold are reset here, not consumable amounts or pilot unlocks.
					UnequipAllPurchase();

					armoryStatus.playerGold = 0;

					Debug.LogWarning("Error loading armory status, resetting to default values.\n" + e.Message);
				}

			}else{
				UnequipAllPurchase();

				armoryStatus.playerGold = 0;
				
				Debug.LogWarning("No armory status detected! Resetting data to original..");
			}
		}

		
	}

	//Load game options
	public void LoadGameOptions(){
		
		Debug.Log("Loading Game Options");

		// Unlike armory loading, neither a missing key nor an ES2 error resets anything: fields
		// keep the values they had, including any read before the failure.
		if(!overrideGameOptions){
			//Load the data from file
			if(ES2.Exists("optionMusic.sav") && ES2.Exists("optionSound.sav") && ES2.Exists("optionVibrate.sav") && 
			   ES2.Exists("calibration.sav") && ES2.Exists("invertControl.sav") && ES2.Exists("skipTutorial.sav") && ES2.Exists("firstTimer.sav")){

				try{
					savedOptions.optionMusic = ES2.Load<bool>("optionMusic.sav");

					savedOptions.optionSound = ES2.Load<bool>("optionSound.sav");

					savedOptions.optionVibrate = ES2.Load<bool>("optionVibrate.sav");

					savedOptions.calibration = ES2.Load<float>("calibration.sav");

					savedOptions.invertControl = ES2.Load<bool>("invertControl.sav");

					savedOptions.skipTutorial = ES2.Load<bool>("skipTutorial.sav");

					savedOptions.firstTimer = ES2.Load<bool>("firstTimer.sav");

				}catch(ES2Exception e){
					Debug.LogWarning("Error loading game options. Resetting to default values...\n" + e.Message);
				}

			}else{
				//Something happen with game option, set Default Game Option
				Debug.LogWarning("Error loading game options. Resetting to default values...");
			}
			
			//Turn off/turn on the game music.
			if(savedOptions.optionMusic == true){
				// Volumes are applied after either load outcome and follow the in-memory flags: 1
				// when on, 0 when off.
				AudioController.SetCategoryVolume("Music", 1f);
			}else{
				AudioController.SetCategoryVolume("Music", 0f);
			}
			
			//Turn off/turn on the game sound and sound effect.
			if(savedOptions.optionSound == true){
				AudioController.SetCategoryVolume("SoundFX", 1f);
			}else{
				AudioController.SetCategoryVolume("SoundFX", 0f);
			}
		}

	}
	
	//Load Mission records from local save data
	//Load the Mission status into the game.
	public void LoadMissionRecords(){
		//Something happen with mission, set Default Mission
		
		Debug.Log("Loading Mission Records");
		
		if(!overrideMissions){
			try{
				// Missing keys are turned into an ES2 exception so they take the same reset path
				// as read errors.
				if(!ES2.Exists("currentMissions.sav") || !ES2.Exists("missionsProgress.sav") || !ES2.Exists("completedMissions.sav")){
					throw new ES2InvalidFilepathException();
				}

				// currentMissions must hold exactly three slots; a saved array of any other length
				// is replaced by three -1 entries.
				savedMissions.currentMissions = ES2.LoadArray<int>("currentMissions.sav");
				
				//Check whether the data is correct
				if(savedMissions.currentMissions.Length != 3){
					Debug.LogWarning("Error loading current missions. Resetting to default values...");
					//Reset to Mission not exist
					savedMissions.currentMissions = new int[]{-1, -1, -1};
				}
				
				savedMissions.missionsProgress = ES2.LoadArray<int>("missionsProgress.sav");

				// Progress and completion arrays are fitted to the mission count in both
				// directions: with 45 missions, a saved array of 40 gains five zero or false
				// entries and one of 50 loses its last five. The missions list is filled in
				// SavedMissions.Awake, before this Start.
				if(savedMissions.missionsProgress.Length != savedMissions.missions.Count){
					Debug.LogWarning("Mission progress list changed, adjusting size..");
					System.Array.Resize (ref savedMissions.missionsProgress, savedMissions.missions.Count);
				}

				savedMissions.completedMissions = ES2.LoadArray<bool> ("completedMissions.sav");

				if(savedMissions.completedMissions.Length != savedMissions.missions.Count){
					Debug.LogWarning ("Completed missions list changed, adjusting size..");
					System.Array.Resize (ref savedMissions.completedMissions, savedMissions.missions.Count);
				}
				
			}catch(ES2Exception e){
				Debug.LogWarning("Error loading mission records. Resetting to default values...\n" + e.Message);
				
				// Only an ES2Exception reaches here; ResetMissions zeroes progress and completion
				// and keeps currentMissions if it already has three entries.
				savedMissions.ResetMissions ();
			}
		}
	}
	
	//Load Player records from the local save data
	//Load the rank, gold, medals, waves, kills and play time.
	public void LoadPlayerRecords(){
		
		Debug.Log("Loading Player Records");

		// Player records follow the options pattern: an incomplete key set or a read error only
		// logs and leaves the fields as they were.
		if(!overridePlayerRecords){
			//Load the data from file if data exists
			if(ES2.Exists("playerRank.sav") && ES2.Exists("totalGold.sav") && ES2.Exists("totalMedals.sav") && ES2.Exists("highestWave.sav") && ES2.Exists("numGamePlayed.sav") && 
			   ES2.Exists("waveRatio.sav") && ES2.Exists("secondsPlayed.sav") && ES2.Exists("totalWave.sav") && ES2.Exists("totalKills.sav") && ES2.Exists("totalMissionsCompleted.sav")){
				try{
					playerRecords.playerRank = ES2.Load<int>("playerRank.sav");
					
					playerRecords.totalGold = ES2.Load<int>("totalGold.sav");

					playerRecords.totalMedals = ES2.Load<int>("totalMedals.sav");

					playerRecords.highestWave = ES2.Load<int>("highestWave.sav");
					
					playerRecords.numGamePlayed = ES2.Load<int>("numGamePlayed.sav");
					
					playerRecords.waveRatio = ES2.Load<float>("waveRatio.sav");
					
					playerRecords.secondsPlayed = ES2.Load<float>("secondsPlayed.sav");

					playerRecords.totalWave = ES2.Load<int>("totalWave.sav");
					
					playerRecords.totalKills = ES2.Load<int>("totalKills.sav");
					
					playerRecords.totalMissionsCompleted = ES2.Load<int>("totalMissionsCompleted.sav");

				}catch(ES2Exception e){
					Debug.LogWarning("Error loading player records. Resetting to default data...\n" + e.Message);
				}

			}else{
				//Something happen with player records, reset to default
				Debug.LogWarning("Error loading player records. Resetting to default data...");
			}
		}
	}
	
	/// <summary>
	/// Writes each armory field to its own key in turn; an ES2 error stops the sequence and is only
	/// logged, and keys written before it keep their new values.
	/// </summary>
	public void SaveArmoryStatus(){
		Debug.Log ("Saving Armory");

		try{
			ES2.Save<bool[]>(armoryStatus.itemBought, "itemBought.sav");
			
			ES2.Save<bool[]>(armoryStatus.itemEquipped, "itemEquipped.sav");
			
			ES2.Save<int[]>(armoryStatus.consumablesAmount, "consumablesAmount.sav");

			ES2.Save<int>(armoryStatus.consumablesEquipped, "consumablesEquipped.sav");
			
			ES2.Save<int>(armoryStatus.playerGold, "playerGold.sav");
			
			ES2.Save<bool[]>(armoryStatus.pilotUnlocked, "pilotUnlocked.sav");
			
		}catch(ES2Exception e){
			Debug.LogWarning("Error saving armory, no data is saved.\n" + e.Message);
		}
	}
	
	//Save global game options
	public void SaveGameOptions(){
		Debug.Log ("Saving Game Options");

		try{
			ES2.Save<bool>(savedOptions.optionMusic, "optionMusic.sav");

			ES2.Save<bool>(savedOptions.optionSound, "optionSound.sav");

			ES2.Save<bool>(savedOptions.optionVibrate, "optionVibrate.sav");

			ES2.Save<float>(savedOptions.calibration, "calibration.sav");

			ES2.Save<bool>(savedOptions.invertControl, "invertControl.sav");

			ES2.Save<bool>(savedOptions.skipTutorial, "skipTutorial.sav");

			ES2.Save<bool>(savedOptions.firstTimer, "firstTimer.sav");
			
		}catch(ES2Exception e){
			Debug.LogWarning("Error saving game options, no data is saved.\n" + e.Message);
		}
	}
	
	public void SaveMissionRecords(){
		Debug.Log ("Saving Mission Records");
		try{

			ES2.Save<int[]>(savedMissions.currentMissions, "currentMissions.sav");

			ES2.Save<int[]>(savedMissions.missionsProgress, "missionsProgress.sav");
			
			ES2.Save<bool[]>(savedMissions.completedMissions, "completedMissions.sav");
			
		}catch(ES2Exception e){
			Debug.LogWarning("Error saving mission records, no data is saved.\n" + e.Message);
		}
	}
	
	/// <summary>
	/// Writes waveRatio before numGamePlayed, unlike the load order; each value has its own key, so
	/// the order has no effect.
	/// </summary>
	public void SavePlayerRecords(){
		Debug.Log ("Saving Player Records");

		try{

			ES2.Save<int>(playerRecords.playerRank, "playerRank.sav");

			ES2.Save<int>(playerRecords.totalGold, "totalGold.sav");

			ES2.Save<int>(playerRecords.totalMedals, "totalMedals.sav");

			ES2.Save<int>(playerRecords.highestWave, "highestWave.sav");
			
			ES2.Save<float>(playerRecords.waveRatio, "waveRatio.sav");
			
			ES2.Save<int>(playerRecords.numGamePlayed, "numGamePlayed.sav");
			
			ES2.Save<float>(playerRecords.secondsPlayed, "secondsPlayed.sav");
			
			ES2.Save<int>(playerRecords.totalWave, "totalWave.sav");
			
			ES2.Save<int>(playerRecords.totalKills, "totalKills.sav");
			
			ES2.Save<int>(playerRecords.totalMissionsCompleted, "totalMissionsCompleted.sav");
			
		}catch(ES2Exception e){
			Debug.LogWarning("Error saving player records, no data is saved.\n" + e.Message);
		}
	}
	
	/// <summary>
	/// Options load first so audio volumes are set, then records, armory and missions; with
	/// resetSaveGame set, the values the components currently hold, such as the freshly reset
	/// missions, overwrite every stored key instead.
	/// </summary>
	void Start () {
		if(resetSaveGame == false){
			LoadGameOptions();
			LoadPlayerRecords();
			LoadArmoryStatus();
			LoadMissionRecords();
		}else{
			SaveGameOptions();
			SavePlayerRecords();
			SaveArmoryStatus();
			SaveMissionRecords();
		}
	}
}
