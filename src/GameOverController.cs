/*
 * Runs the game-over screen. On start it adds the finished run's score into the saved records and
 * writes them out, spawns the wreck of the chosen pilot's plane, shows interstitial ads and starts
 * a state machine built from the nested TFSMState classes. Unless a rewarded-video continue was
 * just used, the first state offers a rewarded video. Declining or any ad outcome other than
 * completion leads to SlamKills; completion leads to a continue. From SlamKills each state slams
 * one label in with a one-second iTween scale and, on completion, calls AlterState by name for the
 * next state: kills, wave, gold, medals, total gold, rank, then Idle.
 */
using UnityEngine;
using System;

/// <summary>
/// Implements ITFSMClient so TFSM.Instance can track its states; the state classes are nested
/// inside it so they can call the private AlterState.
/// </summary>
public class GameOverController : MonoBehaviour, ITFSMClient
{
    /// <summary>
    /// Assigned in Start from the object tagged "Saved Game", as are armoryData and recordsData,
    /// while scoreData comes from the "Score" object.
    /// </summary>
    [HideInInspector]
    public SaveGameController saveController;
    /// <summary>
    /// Wreck prefabs, one per pilot index, cloned by SpawnDeadPlane at their own stored position
    /// and rotation.
    /// </summary>
    public GameObject deadUS;
    public GameObject deadRUS;
    public GameObject deadFrench;
    public GameObject deadKor;
    public GameObject deadUK;
    [HideInInspector]
    public ArmoryStatus armoryData;
    public GameObject splashObj;
    [HideInInspector]
    public CurrentScore scoreData;
    [HideInInspector]
    public PlayerRecords recordsData;
    public GameObject buttonTwitter;
    private ChartboostController chartboostController;
    public GameObject buttonMainMenu;
    public GameObject buttonFacebook;
    public UILabel lblRankProgession;
    public UILabel lblKills;
    public UILabel lblWave;
    /// <summary>
    /// Static, so it keeps its value across scene loads: set when a rewarded video completes, then
    /// read and cleared by StartFSM to skip the reward offer on the following game over.
    /// </summary>
    public static bool GameContinue = false;
    /// <summary>
    /// Real-time stamp of the last secondsPlayed update; being static, it lets each game over in
    /// one session add only the time since the previous one.
    /// </summary>
    private static float secondsCounted = 0;
    private TFSMState currentState;
    private TFSMState previousState;
    public UILabel lblRankTitle;
    public UILabel lblRank;
    public UILabel lblTotalGold;
    public UILabel lblGold;
    public UILabel lblMedals;
    public GameObject rewardVideoUI;
    public GameObject MessagePanelObject;

    /// <summary>
    /// Exposed for the ITFSMClient interface; nothing in this class reads these properties
    /// directly.
    /// </summary>
    public TFSMState CurrentState
    {
        get { return currentState; }
        set { currentState = value; }
    }

    public TFSMState PreviousState
    {
        get { return previousState; }
        set { previousState = value; }
    }

    /// <summary>
    /// Private, yet reached by name from iTween oncomplete callbacks on this GameObject and from
    /// the nested state classes; each Type passed here is one registered in StartFSM.
    /// </summary>
    private void AlterState(Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

    void OnDisableAllGameOverButton() { }
    /// <summary>
    /// Reactivates the share and menu buttons when the OnEnableAllGameOverButton message arrives.
    /// </summary>
    void OnEnableAllGameOverButton()
    {
        buttonFacebook.SetActive(true);
        buttonTwitter.SetActive(true);
        buttonMainMenu.SetActive(true);
    }
    /// <summary>
    /// Loads the MainMenu scene whatever flag the MainMenuButtonPress message carries.
    /// </summary>
    void OnMainMenuButton(bool active)
    {
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Adds the finished run into the persistent records and armory, then writes them out. Start
    /// calls this once before the state machine starts, so labels shown later read already-updated
    /// totals such as playerGold and totalMedals.
    /// </summary>
    void SaveGameComplete()
    {
        recordsData.totalGold += scoreData.gold;
        recordsData.totalMedals += scoreData.medals;
        recordsData.totalKills += scoreData.kills;
        recordsData.totalMissionsCompleted += scoreData.missionsCompleted;
        // Run gold is added twice: to the lifetime gold record and to the spendable armory
        // balance.
        armoryData.playerGold += scoreData.gold;
        if (recordsData.highestWave < scoreData.wave)
        {
            recordsData.highestWave = scoreData.wave;
        }
        recordsData.totalWave += scoreData.wave;
        recordsData.numGamePlayed += 1;
        // Average waves per game; the float cast keeps the fraction, e.g. totalWave 30 over 4
        // games gives 7.5.
        recordsData.waveRatio = (float)recordsData.totalWave / recordsData.numGamePlayed;
        // Because secondsCounted starts at 0, the first game over in a session counts everything
        // since launch; moving it forward stops the next game over from counting the same seconds
        // again.
        recordsData.secondsPlayed += Time.realtimeSinceStartup - secondsCounted;
        secondsCounted = Time.realtimeSinceStartup;

		// Purchases are unequipped before SaveArmoryStatus, so the saved armory holds them
		// unequipped.
		saveController.UnequipAllPurchase();
		saveController.SaveArmoryStatus();
        saveController.SavePlayerRecords();
        saveController.SaveGameOptions();
        saveController.SaveMissionRecords();
    }

    /// <summary>
    /// Pilot indices map 0 US, 1 RUS, 2 UK, 3 French, 4 Kor; any other value spawns no wreck.
    /// </summary>
    void SpawnDeadPlane()
    {
        switch (scoreData.selectedPilot)
        {
            case 0: Instantiate(deadUS, deadUS.transform.position, deadUS.transform.rotation); break;
            case 1: Instantiate(deadRUS, deadRUS.transform.position, deadRUS.transform.rotation); break;
            case 2: Instantiate(deadUK, deadUK.transform.position, deadUK.transform.rotation); break;
            case 3: Instantiate(deadFrench, deadFrench.transform.position, deadFrench.transform.rotation); break;
            case 4: Instantiate(deadKor, deadKor.transform.position, deadKor.transform.rotation); break;
        }
    }

	/// <summary>
	/// OnEnable runs before Start, so the ad listeners are live before Start shows the
	/// interstitial, and the message panel starts hidden.
	/// </summary>
	void OnEnable()
	{
		// Dismissing, failing to load or closing an interstitial all move the screen on to
		// SlamKills.
		Messenger.AddListener<string>( "DismissInterstitial", OnDismissInterstitial );
		Messenger.AddListener<string>( "FailToLoadInterstitial", OnDismissInterstitial );
		Messenger.AddListener<string>( "CloseInterstitial", OnDismissInterstitial );

		
		// Rewarded-video outcomes: failure or dismissal show the message panel and go to
		// SlamKills, while completion starts a continue.
		ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;
		ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;

		
		MessagePanelObject.SetActive( false );

	}

	void OnDisable()
	{
		// Unsubscribes the Chartboost rewarded-video handlers added in OnEnable.
		ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;
		ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
	}

	void OnReceiveAdRewardedVideo( string location )
	{
	}

	void OnFailedToReceiveAdRewardedVideo( string location, string err )
	{
		// Shows the message panel and goes on with the normal score sequence instead of a
		// continue.
		MessagePanelObject.SetActive( true );
		AlterState( typeof( SlamKills ) );
	}

	void OnDismissScreenRewardedVideo( string location )
	{
		MessagePanelObject.SetActive( true );
		AlterState( typeof( SlamKills ) );
	}

	/// <summary>
	/// GameContinue is set before the OnLoadLevel message is sent with "Play", so the next StartFSM
	/// skips the reward offer.
	/// </summary>
	void OnAdRewardedVideoCompleted( string location, int reward )
	{
		GameContinue = true;
		MessageSender.Send( "OnLoadLevel", "Play" );
	}

	

	void Start()
	{
        // Looks up the shared objects by tag; the Saved Game object supplies the records, the
        // armory and the save controller.
        GameObject saveObject = GameObject.FindGameObjectWithTag("Saved Game");
        scoreData = GameObject.FindGameObjectWithTag("Score").GetComponent<CurrentScore>();
        recordsData = saveObject.GetComponent<PlayerRecords>();
        armoryData = saveObject.GetComponent<ArmoryStatus>();
		saveController = saveObject.GetComponent<SaveGameController>();

        // These checks only log; execution goes on into SaveGameComplete either way.
        if (scoreData == null) { Debug.LogError("No score object is found"); }
        if (recordsData == null) { Debug.LogError("No save game object is found"); }
       
        // Labels are blanked so each stays empty until its state fills it in.
        lblKills.text = string.Empty;
        lblWave.text = string.Empty;
        lblGold.text = string.Empty;
        lblMedals.text = string.Empty;
        lblTotalGold.text = string.Empty;
        lblRankTitle.text = string.Empty;
        lblRankProgession.text = string.Empty;
        lblRank.text = string.Empty;

        // Order matters: records are updated and saved before any state displays totals, and the
        // state machine starts last.
        SaveGameComplete();
        SpawnDeadPlane();
        StartFSM();

        Messenger.AddListener("OnDisableAllGameOverButton", OnDisableAllGameOverButton);
        Messenger.AddListener("OnEnableAllGameOverButton", OnEnableAllGameOverButton);
        Messenger.AddListener<bool>("MainMenuButtonPress", OnMainMenuButton);

		// Shows a Chartboost interstitial on every game over, plus an AppLovin one only when one
		// is already preloaded.
		chartboostController = GameObject.FindGameObjectWithTag( "PluginsController" ).GetComponent<ChartboostController>();
		chartboostController.showInterstitial();

		if ( AppLovin.HasPreloadedInterstitial() )
		{
			chartboostController.ShowApplovinInterstitial();
		}

        
	}

    private void StartFSM()
    {
		// Registers every game-over state under this controller type, then picks the entry state:
		// the reward offer normally, or SlamKills straight away when a continue was just taken,
		// clearing the flag so the following game over offers the video again.
		TFSM.Instance.RegisterState<SlamKills>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<SlamWave>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<SlamGold>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<SlamMedals>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<RollTotalGold>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<SlamRank>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<Idle>( typeof( GameOverController ) );
		TFSM.Instance.RegisterState<RewardVideo>( typeof( GameOverController ) );
        Debug.Log("GameOverController.GameContinue = " + GameContinue + "--------------------------------");
        
		if ( !GameContinue )
		{
			AlterState( typeof( RewardVideo ) );
			
		}
		else
		{
			AlterState( typeof( SlamKills ) );
			GameContinue = false;
		}
    }

    //------------------------------------------------------------------------------
    void Update()
    {
        // Every state here returns null from ExecuteStateLogic; all shown state changes come from
        // AlterState calls in tween callbacks and event handlers.
        TFSM.Instance.Execute(this);
    }

    //-------------------------------------
    void UpdateRollGold(int newGold)
    {
        // Formats a gold amount with a leading dollar sign, e.g. 1250 becomes "$1250".
        lblTotalGold.text = "$" + newGold.ToString();
    }

	public void OnRewardVideoAccept()
	{
		// Starts the rewarded video; the Chartboost callbacks above then decide between a continue
		// and SlamKills.
		chartboostController.showRewardedVideo();
	}

	public void OnRewardVideoCancel()
	{
		// Declining skips straight to the score sequence.
		AlterState( typeof( SlamKills ) );
	}

	private void OnDismissInterstitial( string location )
	{
		AlterState( typeof( SlamKills ) );
	}
    

    #region Game Over States

	/// <summary>
	/// Last state of the score sequence; it does nothing per frame.
	/// </summary>
	public class Idle : TFSMState
	{
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
    }
	/// <summary>
	/// Entry state unless a continue was just used: shows the reward-video UI on entry and hides it
	/// again in ExecutionDone.
	/// </summary>
	public class RewardVideo : TFSMState
	{
		public override void PrepareToExecute( ITFSMClient obj )
		{
            GameOverController controller = obj as GameOverController;
			controller.rewardVideoUI.SetActive( true );
            Debug.Log("Reward Video PrepareToExecute------------------------");

		}
		
		public override Type ExecuteStateLogic( ITFSMClient obj ) { return null; }

		public override void ExecutionDone( ITFSMClient obj )
		{
            GameOverController controller = obj as GameOverController;
            controller.rewardVideoUI.SetActive(false);
            Debug.Log("Reward Video ExecutionDone---------------------------");
		}
	}
	/// <summary>
	/// Shows the updated armory balance, which already includes this run's gold from
	/// SaveGameComplete, with the same slam as SlamKills, then chains to SlamRank.
	/// </summary>
	public class RollTotalGold : TFSMState
    {
        public override void PrepareToExecute( ITFSMClient obj )
        {
            GameOverController controller = obj as GameOverController;
            controller.lblTotalGold.text = "$" + controller.armoryData.playerGold.ToString();
            iTween.ScaleFrom(controller.lblTotalGold.gameObject,
                            iTween.Hash("x",
                                        10f,
                                        "y",
                                        10f,
                                        "easetype",
                                        iTween.EaseType.linear,
                                        "time",
                                        1.0f,
                                        "oncomplete",
                                        "AlterState",
                                        "oncompleteparams",
                                        typeof(SlamRank),
                                        "oncompletetarget",
                                        controller.gameObject));
           
        }
        public override Type ExecuteStateLogic( ITFSMClient obj) {return null;}
        public override void ExecutionDone( ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;
            float width = (controller.lblTotalGold.text.Length * controller.lblTotalGold.transform.localScale.x);
            if (controller.splashObj != null)
            {
                Instantiate(controller.splashObj, controller.lblTotalGold.transform.localPosition + Vector3.back + Vector3.left * (width / 2), Quaternion.identity);
            }
        }
    }

	/// <summary>
	/// Shows this run's gold figure with the same slam as SlamKills, then chains to SlamMedals.
	/// </summary>
	public class SlamGold : TFSMState
    {
        public override void PrepareToExecute( ITFSMClient obj )
        {
            GameOverController controller = obj as GameOverController;
            // Displays gold minus 100 per medal, e.g. 1500 gold with 3 medals shows "$1200";
            // scoreData.gold itself stays unchanged.
            controller.lblGold.text = "$" + (controller.scoreData.gold - controller.scoreData.medals * 100).ToString();
            iTween.ScaleFrom(controller.lblGold.gameObject,
                            iTween.Hash("x",
                                        10f,
                                        "y",
                                        10f,
                                        "easetype",
                                        iTween.EaseType.linear,
                                        "time",
                                        1.0f,
                                        "oncomplete",
                                        "AlterState",
                                        "oncompleteparams",
                                        typeof(SlamMedals),
                                        "oncompletetarget",
                                        controller.gameObject));
            
        }
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
        public override void ExecutionDone(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;

            float width = (controller.lblGold.text.Length * controller.lblGold.transform.localScale.x);
            if (controller.splashObj != null)
            {
                Instantiate(controller.splashObj, controller.lblGold.transform.localPosition + Vector3.back + Vector3.left * (width / 2), Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// First score state, reached from the reward offer, from an ad callback or directly from
    /// StartFSM after a continue.
    /// </summary>
    public class SlamKills : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            // The end music starts here, so every path into the score sequence gets it.
            AudioController.PlayMusic("Music End");

            GameOverController controller = obj as GameOverController;
			// Hides the reward UI in case it is still showing, whichever path led here.
			controller.rewardVideoUI.SetActive( false );
            controller.lblKills.text = controller.scoreData.kills.ToString();
            // ScaleFrom starts the label at 10 times its x and y scale and shrinks it linearly to
            // normal over one second; on completion iTween calls AlterState on the controller's
            // GameObject with the next state type.
            iTween.ScaleFrom(controller.lblKills.gameObject,
                            iTween.Hash("x",
                                        10f,
                                        "y",
                                        10f,
                                        "easetype",
                                        iTween.EaseType.linear,
                                        "time",
                                        1.0f,
                                        "oncomplete",
                                        "AlterState",
                                        "oncompleteparams",
                                        typeof(SlamWave),
                                        "oncompletetarget",
                                        controller.gameObject));
           
        }
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
        public override void ExecutionDone(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;

            // Width is estimated as character count times x scale: kills "42" at scale 1 gives 2,
            // so the splash appears 1 unit left of the label's local position and one unit along
            // negative z; the other slam states place their splash the same way.
            float width = (controller.lblKills.text.Length * controller.lblKills.transform.localScale.x);

            if (controller.splashObj != null)
            {
                Instantiate(controller.splashObj, controller.lblKills.transform.localPosition + Vector3.back + Vector3.left * (width / 2), Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Shows the run's medal count, then chains to RollTotalGold.
    /// </summary>
    public class SlamMedals : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;
            controller.lblMedals.text = controller.scoreData.medals.ToString();
            iTween.ScaleFrom(controller.lblMedals.gameObject,
                            iTween.Hash("x",
                                        10f,
                                        "y",
                                        10f,
                                        "easetype",
                                        iTween.EaseType.linear,
                                        "time",
                                        1.0f,
                                        "oncomplete",
                                        "AlterState",
                                        "oncompleteparams",
                                        typeof(RollTotalGold),
                                        "oncompletetarget",
                                        controller.gameObject));
            
        }
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
        public override void ExecutionDone(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;

            float width = (controller.lblMedals.text.Length * controller.lblMedals.transform.localScale.x);
            if (controller.splashObj != null)
            {
                Instantiate(controller.splashObj, controller.lblMedals.transform.localPosition + Vector3.back + Vector3.left * (width / 2), Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Works out the rank from lifetime medals, then either announces a promotion or shows how many
    /// medals the next rank needs.
    /// </summary>
    public class SlamRank : TFSMState
    {
        /// <summary>
        /// Set on entry and read in ExecutionDone, so the splash appears only after a promotion.
        /// </summary>
        private bool newRank;

        public override void PrepareToExecute(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;
            int rank = 0;

            // Rank is one more than the last index whose threshold is met; with requiredMedals {0,
            // 10, 30} and 15 medals, indices 0 and 1 pass, giving rank 2. requiredMedals is
            // indexed up to rankName.Length - 1.
            for (int i = 0; i < controller.recordsData.rankName.Length; i++)
            {
                if (controller.recordsData.totalMedals >= controller.recordsData.requiredMedals[i])
                {
                    rank = i + 1;
                }
            }

            Debug.Log("Current Rank: " + rank.ToString());
            Debug.Log("Record Rank: " + controller.recordsData.playerRank.ToString());

            //player have promoted to new rank
            if (rank > controller.recordsData.playerRank)
            {
                // The promotion is saved at once with SavePlayerRecords; rank is 1-based, hence
                // rankName[rank - 1].
                newRank = true;
                controller.recordsData.playerRank = rank;
                controller.saveController.SavePlayerRecords();
                controller.lblRankTitle.text = "Rank promoted to";
                controller.lblRank.text = controller.recordsData.rankName[rank - 1];

                // Title and rank name slam in together; only the rank tween carries the callback
                // to Idle.
                iTween.ScaleFrom(controller.lblRankTitle.gameObject,
                                iTween.Hash("x",
                                            10f,
                                            "y",
                                            10f,
                                            "easetype",
                                            iTween.EaseType.linear,
                                            "time",
                                            1.0f));
                iTween.ScaleFrom(controller.lblRank.gameObject,
                                iTween.Hash("x",
                                            10f,
                                            "y",
                                            10f,
                                            "easetype",
                                            iTween.EaseType.linear,
                                            "time",
                                            1.0f,
                                            "oncomplete",
                                            "AlterState",
                                            "oncompleteparams",
                                            typeof(Idle),
                                            "oncompletetarget",
                                            controller.gameObject));
            }
            //player still in the same rank
            else
            {
                //max rank has been reached
                if (rank == controller.recordsData.rankName.Length)
                {
                    // Rank equals rankName.Length only when the last threshold checked has been
                    // met.
                    controller.lblRankProgession.text = "You have no life !";
                }
                else
                {
                    // Continuing the example, rank 2 reads requiredMedals[2] = 30, so 15 medals
                    // shows "15 more medals to rank up !".
                    int medalRequired = controller.recordsData.requiredMedals[rank];
                    int currentMedal = controller.recordsData.totalMedals;
                    int neededMedals = medalRequired - currentMedal;
                    controller.lblRankProgession.text = neededMedals.ToString() + " more medals to rank up !";
                }

                iTween.ScaleFrom(controller.lblRankProgession.gameObject,
                                iTween.Hash("x",
                                            10f,
                                            "y",
                                            10f,
                                            "easetype",
                                            iTween.EaseType.linear,
                                            "time",
                                            1.0f));
                // With no promotion there is no chained callback, so the state moves to Idle right
                // away while the progress label is still animating.
                newRank = false;
                controller.AlterState(typeof(Idle));
            }
        }

        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }

        public override void ExecutionDone(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;

            // Uses the rank label's world position, unlike the local-position splashes of the
            // other states.
            if (newRank && controller.splashObj != null)
            {
                Instantiate(controller.splashObj, controller.lblRank.transform.position, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Shows the run's wave number, then chains to SlamGold.
    /// </summary>
    public class SlamWave : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;
            controller.lblWave.text = controller.scoreData.wave.ToString();
            iTween.ScaleFrom(controller.lblWave.gameObject,
                            iTween.Hash("x",
                                        10f,
                                        "y",
                                        10f,
                                        "easetype",
                                        iTween.EaseType.linear,
                                        "time",
                                        1.0f,
                                        "oncomplete",
                                        "AlterState",
                                        "oncompleteparams",
                                        typeof(SlamGold),
                                        "oncompletetarget",
                                        controller.gameObject));
           
        }
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
        public override void ExecutionDone(ITFSMClient obj)
        {
            GameOverController controller = obj as GameOverController;

            float width = (controller.lblWave.text.Length * controller.lblWave.transform.localScale.x);
            if (controller.splashObj != null)
            {
                Instantiate(controller.splashObj, controller.lblWave.transform.localPosition + Vector3.back + Vector3.left * (width / 2), Quaternion.identity);
            }
        }
    }

    #endregion
}
