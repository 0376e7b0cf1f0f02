/*
 * Runs one level session. Start finds the tagged GUI, score, save and audio objects, spawns the
 * chosen pilot, sets up the camera and controls for the game mode, and registers five nested state
 * classes with the TFSM singleton. Nothing runs until the "GameIntroDone" message: it sets the
 * Tutorial state and starts a coroutine that calls TFSM.Instance.Execute every 0.25 seconds. Play
 * moves from Tutorial to RegularEnemySpawn, BossMessage and SpawnBoss, and "BossRemove" goes back
 * to RegularEnemySpawn for the next wave. "PlayerDie" switches to EndGame, whose fade ends by
 * loading the "End" scene. The nested states keep their progress in static fields and reach level
 * data by casting the client to LevelInfo.
 */
using UnityEngine;
using System.Collections;

public class LevelInfo : MonoBehaviour, ITFSMClient
{
    /// <summary>
    /// Only OnPauseButtonPress sets this flag. Update reads it to decide whether Escape broadcasts
    /// a pause or a resume.
    /// </summary>
    public bool isPaused;

    /// <summary>
    /// Pilot prefabs, chosen by scoreData.selectedPilot (0 to 4) in SpawnPlayer. Any slot left
    /// empty is loaded from Resources just before it is instantiated.
    /// </summary>
    public GameObject playerUS;
    public GameObject playerRUS;
    public GameObject playerUK;
    public GameObject playerFrench;
    public GameObject playerInd;

    /// <summary>
    /// Taken from this GameObject in Start. Most of its per-wave tables are indexed [wave - 1,
    /// enemy type].
    /// </summary>
    [HideInInspector] public EnemyStats enemyData;
    [HideInInspector] public PlayerRecords recordsData;
	[HideInInspector] public SavedOptions optionsData;
    [HideInInspector] public GameObject audioObject;

    /// <summary>
    /// Loop flag for ExecuteFSM. OnQuitGame clears it, and the loop then stops at its next check
    /// after the current wait.
    /// </summary>
    private bool fsmIsRunning;
    /// <summary>
    /// Cached from guiData.fadeLayer in Start. EndGame turns it black, and UpdateFading then drives
    /// its alpha.
    /// </summary>
    private UISprite fadeLayerUI;
    /// <summary>
    /// Handle to the ExecuteFSM coroutine, set in OnGameIntroDone. RegularEnemySpawn pauses and
    /// resumes it through DelaySpawn while a wave message is shown.
    /// </summary>
    private CoroutineBase executingFSM;

    [HideInInspector] public GameObject guiObject;
    [HideInInspector] public GUIInterface guiData;
    [HideInInspector] public Player playerData;
    [HideInInspector] public GameObject playerObject;
    [HideInInspector] public GameObject scoreObject;
    [HideInInspector] public SavedMissions missionsData;
    [HideInInspector] public ArmoryStatus armoryData;
    [HideInInspector] public SaveGameController saveController;
    [HideInInspector] public CurrentScore scoreData;
    [HideInInspector] public GameObject saveObject;

    /// <summary>
    /// The normal-music instance currently being tracked. OnAudioCompleteleyPlayed compares against
    /// it so that only this instance restarts itself.
    /// </summary>
    private AudioObject loopMusicObject;

    #region fsm
    /// <summary>
    /// Code in this file only reads these two fields. Any value they hold is written through the
    /// CurrentState and PreviousState setters.
    /// </summary>
    private TFSMState previousState;
    private TFSMState currentState;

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
    /// The transition goes through the TFSM singleton by state type, so the type must be one of
    /// those registered in StartFSM.
    /// </summary>
    private void AlterState(System.Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

    /// <summary>
    /// Bombing mode runs the whole game at 2x time and the other modes at 1.2x. It is called at
    /// each wave start and on unpause, which replaces the near-zero pause scale.
    /// </summary>
    private void DetermineGameSpeed()
    {
        if (scoreData.selectedMode == CurrentScore.gameModes.MODE_BOMBING) Time.timeScale = 2.0f;
        else Time.timeScale = 1.2f;
    }

    /// <summary>
    /// Returns IEnumerable because CoroutineManager drives it. Each pass runs the current state
    /// once, then waits 0.25 seconds through CoroutineManager, so pausing that manager also stops
    /// state updates.
    /// </summary>
    private IEnumerable ExecuteFSM()
    {
        fsmIsRunning = true;
        while (fsmIsRunning)
        {
            TFSM.Instance.Execute(this);
            yield return new CoroutineManager.WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// When a boss is removed, the next regular wave starts. RegularEnemySpawn.PrepareToExecute
    /// bumps the wave counter, so the boss tables also move on a level.
    /// </summary>
    private void OnBossRemove(GameObject bossObj)
    {
        AlterState(typeof(RegularEnemySpawn));
    }

    /// <summary>
    /// The removals run inside one try block. If one throws ListenerException, the removals after
    /// it are skipped, the message is logged and Messenger.Cleanup is called.
    /// </summary>
    private void OnDisable()
    {
        try 
        {
            Messenger.RemoveListener<bool>("PauseGame", OnPauseButtonPress);
            Messenger.RemoveListener("GameIntroDone", OnGameIntroDone);
            Messenger.RemoveListener<bool>("EndingGame", OnQuitGame);
            Messenger.RemoveListener<GameObject>("PlayerDie", OnPlayerDie);
            Messenger.RemoveListener("WarningFinish", OnWarningFinish);
            Messenger.RemoveListener<GameObject>("BossRemove", OnBossRemove);
        }
        catch (Messenger.ListenerException e) 
        {
            Debug.Log("Cannot remove some listeners.\n" + e.Message);
            Messenger.Cleanup();
        }
    }

    /// <summary>
    /// Registers the level's message handlers and starts the normal music loop.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener<bool>("PauseButtonPress", OnPauseButtonPress);
        Messenger.AddListener("GameIntroDone", OnGameIntroDone);
        Messenger.AddListener<bool>("EndingGame", OnQuitGame);
        Messenger.AddListener<GameObject>("PlayerDie", OnPlayerDie);
        Messenger.AddListener("WarningFinish", OnWarningFinish);
        Messenger.AddListener<GameObject>("BossRemove", OnBossRemove);
        PlayBackgroundMusic();
    }

    /// <summary>
    /// PlayMusic may return null. In that case no delegate is attached and the track does not
    /// restart itself.
    /// </summary>
    private void PlayBackgroundMusic()
    {
        loopMusicObject = AudioController.PlayMusic("Music Normal");
        if(loopMusicObject != null)
        {
            loopMusicObject.completelyPlayedDelegate = OnAudioCompleteleyPlayed;
        }
    }

    /// <summary>
    /// The delegate is attached only in PlayBackgroundMusic. Restarting only when audioObj is the
    /// tracked instance keeps any other finished object from starting a second copy.
    /// </summary>
    private void OnAudioCompleteleyPlayed(AudioObject audioObj)
    {
        if (loopMusicObject == audioObj)
        {
            PlayBackgroundMusic();
        }
    }

    /// <summary>
    /// Called by name as the iTween "oncomplete" target at the end of the EndGame fade. The bool
    /// passed on is not used by OnQuitGame.
    /// </summary>
    void OnEndingGame()
    {
        OnQuitGame(true);
    }

    /// <summary>
    /// Clearing fsmIsRunning stops state ticks, and timeScale goes back to 1. Without that, the End
    /// scene would start with the pause, bombing or 1.2x speed still in effect.
    /// </summary>
    private void OnQuitGame(bool state)
    {
        fsmIsRunning = false;
        Time.timeScale = 1.0f;
		AudioController.StopAll();
		Application.LoadLevel("End");
    }

    /// <summary>
    /// The state is set before the coroutine starts, so the first Execute call already has Tutorial
    /// as the current state.
    /// </summary>
    private void OnGameIntroDone()
    {
        AlterState(typeof(Tutorial));
        executingFSM = CoroutineManager.StartCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Pausing sets a tiny positive timeScale and pauses every CoroutineManager coroutine,
    /// including the FSM loop. Resuming works out the mode speed again instead of restoring a saved
    /// value.
    /// </summary>
    private void OnPauseButtonPress(bool state)
    {
        if (state)
        {
            isPaused = true;
            CoroutineManager.PauseAllCoroutines();
			Time.timeScale = 0.00001f;
        }
        else
        {
            isPaused = false;
            CoroutineManager.ResumeAllCoroutines();
			DetermineGameSpeed();
        }
    }

    /// <summary>
    /// Switches to EndGame whatever state is current.
    /// </summary>
    private void OnPlayerDie(GameObject playerObj)
    {
        AlterState(typeof(EndGame));
    }

    /// <summary>
    /// Ignored in every state except BossMessage. This is the only way BossMessage moves on, since
    /// its ExecuteStateLogic returns null.
    /// </summary>
    private void OnWarningFinish()
    {
        if (currentState.GetType() == typeof(BossMessage))
        {
            AlterState(typeof(SpawnBoss));
        }
    }
    #endregion

    /// <summary>
    /// Chooses the next boss, shows its warning and starts boss music. It then waits for
    /// OnWarningFinish to switch to SpawnBoss.
    /// </summary>
    public class BossMessage : TFSMState
    {
        /// <summary>
        /// Static, so the value lasts across waves. It starts at -1, so the first choice is
        /// unrestricted, and SpawnBoss reads it to know which boss was announced.
        /// </summary>
        public static int curBossId = -1;

        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
            WarningSplash warning = info.guiData.warningController;

            int randomBoss = -1;
            // Rerolls until the index differs from the last boss, so the same boss never comes
            // twice in a row. Once curBossId is set, this needs at least two entries in bosses to
            // end.
            do 
            {
                randomBoss = Random.Range(0, info.enemyData.bosses.Length);
            }
            while (randomBoss == curBossId);
            curBossId = randomBoss;

            // Bosses 0 and 2 share warning message 1 and boss 1 uses message 2. Any other index
            // shows no warning.
            switch (curBossId)
            {
                case 0:
                case 2:
                    warning.StartMessage(1);
                    break;
                case 1:
                    warning.StartMessage(2);
                    break;
            }

            AudioController.PlayMusic("Music Boss");
        }

        /// <summary>
        /// Returning null means no transition request from this state.
        /// </summary>
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    /// <summary>
    /// timeScale is reset to 1 so the 3-second fade runs at normal speed. iTween tweens 0 to 1,
    /// calls UpdateFading by name with each value and OnEndingGame at the end, both on this
    /// component's GameObject.
    /// </summary>
    public class EndGame : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
			Time.timeScale = 1.0f;
            info.guiData.fadeLayer.enabled = true;
            info.fadeLayerUI.color = Color.black;
            iTween.ValueTo(info.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 3f, "onupdate", "UpdateFading", "oncomplete", "OnEndingGame"));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    /// <summary>
    /// Runs one regular wave. Its progress lives in static fields that PrepareToExecute resets at
    /// each wave start and ExecuteStateLogic reads on every tick.
    /// </summary>
    public class RegularEnemySpawn : TFSMState
    {
        /// <summary>
        /// Prefabs waiting for a free slot on screen; they stay here across ticks until the cap
        /// allows them in.
        /// </summary>
        private static ArrayList enemyQueue;
        /// <summary>
        /// Time.time of the last group issued, one entry per regular enemy type.
        /// </summary>
        private static float[] lastSpawnTime;
        /// <summary>
        /// X positions of the spawn lanes, built by SetSpawnXPositions and reshuffled on each
        /// spawning tick.
        /// </summary>
        private static float[] spawnXPositions;
        /// <summary>
        /// Goes up in SpawnEnemy and down on each "EnemyDie" or "EnemyExit" message.
        /// </summary>
        private static int enemiesOnScreen;
        /// <summary>
        /// Counts groups issued, not single enemies. One group is enemyPerSpawn enemies of one
        /// type.
        /// </summary>
        private static int spawnCount;
        private static int maxSpawnCount;
        private static int[] enemyPerSpawnPerWave;
        private static float[] spawnRatesPerWave;
        private static int curWave;
        private static int gameMode;

        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
            WarningSplash warning = info.guiData.warningController;
            // Cached so ExecuteStateLogic, which gets no mode argument, can double counts in
            // bombing mode.
            gameMode = info.scoreData.selectedMode;
            
            // Added on every wave start and removed in ExecutionDone, so enemiesOnScreen follows
            // the enemies of the current wave.
            Messenger.AddListener<GameObject>("EnemyDie", OnEnemyGone);
            Messenger.AddListener<GameObject>("EnemyExit", OnEnemyGone);            

            // The lookups below use curWave - 1, so wave must be at least 1 after this increment.
            info.scoreData.IncrementWave();
            // From wave 2 on, the wave message is shown and the FSM coroutine is paused for 3
            // seconds. The rest of this method still runs at once; only the spawning ticks are
            // delayed.
            if (info.scoreData.wave >= 2)
            {
                warning.StartMessage(3);
                CoroutineManager.StartCoroutine(DelaySpawn(3f, info.executingFSM));
            }

            SetSpawnXPositions(info.playerData);

            // Counters and per-type arrays are rebuilt for each wave. A zero lastSpawnTime lets
            // each type issue its first group once Time.time passes its spawn rate.
            spawnCount = 0;
            enemiesOnScreen = 0;
            curWave = info.scoreData.wave;
            // Group budget for the wave. Wave 1 allows 8 groups, wave 3 allows 12.
            maxSpawnCount = 6 + curWave * 2;
            lastSpawnTime = new float[info.enemyData.regularEnemies.Length];
            enemyPerSpawnPerWave = new int[info.enemyData.regularEnemies.Length];
            spawnRatesPerWave = new float[info.enemyData.regularEnemies.Length];
            enemyQueue = new ArrayList();

            // Restores the mode speed at every wave start.
            info.DetermineGameSpeed();

            // For defined waves the stats come from that wave's row and are written onto the
            // prefab, so every instance spawned later starts with them. Types with a zero
            // enemyPerSpawn keep their earlier prefab stats.
            if (curWave <= info.enemyData.definedWave)
            {
                for (int i = 0; i < info.enemyData.regularEnemies.Length; i++)
                {
                    if (info.enemyData.enemyPerSpawn[curWave - 1, i] > 0)
                    {
                        RegularEnemy enemyStats = info.enemyData.regularEnemies[i].GetComponent<RegularEnemy>();
                        enemyStats.health = info.enemyData.enemyHealth[curWave - 1, i];
                        enemyStats.damage = info.enemyData.baseDamage[curWave - 1, i];
                        enemyStats.shootCooldown = info.enemyData.rateOfFire[curWave - 1, i];
                        enemyStats.attackInterval = info.enemyData.volleyFire[curWave - 1, i];
                        enemyStats.shotsPerAttack = info.enemyData.shotsPerVolley[curWave - 1, i];
                    }
                    enemyPerSpawnPerWave[i] = info.enemyData.enemyPerSpawn[curWave - 1, i];
                    spawnRatesPerWave[i] = info.enemyData.spawnRate[curWave - 1, i];
                }
            }
            else
            {
                // Past the defined waves, health and damage grow 10% per wave from the prefab's
                // current values; 100 health becomes 110, then 121. Fire rates and spawn settings
                // stay at the last defined row.
                for (int i = 0; i < info.enemyData.regularEnemies.Length; i++)
                {
                    RegularEnemy enemyStats = info.enemyData.regularEnemies[i].GetComponent<RegularEnemy>();
                    enemyStats.health *= 1.10f;
                    enemyStats.damage *= 1.10f;
                    enemyStats.shootCooldown = info.enemyData.rateOfFire[info.enemyData.definedWave - 1, i];
                    enemyStats.attackInterval = info.enemyData.volleyFire[info.enemyData.definedWave - 1, i];
                    enemyStats.shotsPerAttack = info.enemyData.shotsPerVolley[info.enemyData.definedWave - 1, i];

                    enemyPerSpawnPerWave[i] = info.enemyData.enemyPerSpawn[info.enemyData.definedWave - 1, i];
                    spawnRatesPerWave[i] = info.enemyData.spawnRate[info.enemyData.definedWave - 1, i];
                }
            }

            // Saves armory, records and missions at the start of every wave.
            info.SaveGameWave();
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
            int maxOnScreen;
            // The on-screen cap comes from the table for defined waves and is 12 after them;
            // bombing mode doubles either value.
            if (curWave <= info.enemyData.definedWave)
            {
                maxOnScreen = info.enemyData.maxEnemiesOnScreen[curWave - 1];
            }
            else
            {
                maxOnScreen = 12;
            }
            if (gameMode == CurrentScore.gameModes.MODE_BOMBING)
            {
                maxOnScreen *= 2;
            }

            // New groups are queued only while below the cap. Queued enemies are also released
            // only inside this block.
            if (enemiesOnScreen < maxOnScreen)
            {
                for (int i = 0; i < enemyPerSpawnPerWave.Length; i++)
                {
                    // A type issues a group when it spawns in this wave, group budget remains, the
                    // player is alive and its own rate interval has passed. With enemyPerSpawn 3
                    // in bombing mode, 6 prefabs are queued and spawnCount still rises by 1.
                    if (enemyPerSpawnPerWave[i] > 0 && spawnCount < maxSpawnCount && info.playerData.IsAlive()
                        && Time.time - lastSpawnTime[i] > spawnRatesPerWave[i])
                    {
                        for (int j = 0; j < enemyPerSpawnPerWave[i]; j++)
                        {
                            enemyQueue.Add(info.enemyData.regularEnemies[i]);
                            if (gameMode == CurrentScore.gameModes.MODE_BOMBING)
                            {
                                enemyQueue.Add(info.enemyData.regularEnemies[i]);
                            }
                        }
                        lastSpawnTime[i] = Time.time;
                        spawnCount++;
                    }
                }

                // spawnAmount is the smaller of the cap and the number of lanes. The lanes are
                // reshuffled first so placement changes from tick to tick.
                if (enemyQueue.Count != 0)
                {
                    Shuffle(spawnXPositions);
                    int spawnAmount;
                    if (maxOnScreen <= spawnXPositions.Length)
                    {
                        spawnAmount = maxOnScreen;
                    }
                    else
                    {
                        spawnAmount = spawnXPositions.Length;
                    }
                    // If the queue would overflow, only spawnAmount - enemiesOnScreen enter and
                    // the rest wait. With 8 slots, 5 on screen and 6 queued, 3 spawn and 3 stay. A
                    // negative count spawns nothing. Each spawn uses lane i, so lanes do not
                    // repeat within a tick.
                    if (enemyQueue.Count + enemiesOnScreen > spawnAmount)
                    {
                        int count = spawnAmount - enemiesOnScreen;
                        for (int i = 0; i < count; i++)
                        {
                            SpawnEnemy(enemyQueue[0] as GameObject, info, i);
                            enemyQueue.RemoveAt(0);
                        }
                    }
                    else
                    {
                        int count = enemyQueue.Count;
                        for (int i = 0; i < count; i++)
                        {
                            SpawnEnemy(enemyQueue[0] as GameObject, info, i);
                            enemyQueue.RemoveAt(0);
                        }
                    }
                }
            }

            // The wave ends once every group is issued and none remain on screen. Returning the
            // type asks the TFSM to switch to BossMessage.
            if (spawnCount >= maxSpawnCount && enemiesOnScreen <= 0)
            {
                return typeof(BossMessage);
            }

            return null;
        }

        /// <summary>
        /// Failure to remove these listeners is only logged.
        /// </summary>
        public override void ExecutionDone(ITFSMClient obj)
        {
            try 
            {
                Messenger.RemoveListener<GameObject>("EnemyDie", OnEnemyGone);
                Messenger.RemoveListener<GameObject>("EnemyExit", OnEnemyGone);
            }
            catch (Messenger.ListenerException e) 
            {
                Debug.Log("Cannot remove some listeners.\n" + e.Message);
            }
        }

        /// <summary>
        /// Runs once per "EnemyDie" or "EnemyExit" message, freeing one slot under the cap.
        /// </summary>
        private void OnEnemyGone(GameObject enemyObj)
        {
            enemiesOnScreen--;
        }

        /// <summary>
        /// Placement is chosen by a substring of the prefab name. EnemyPlane1 starts 1 unit above
        /// the height limit and EnemyPlane3 1 unit below it. EnemyPlane2 starts at a random height
        /// 70 units along z, turned 180 degrees. EnemyZeppelin ignores the lanes and enters from a
        /// random side, 20 units past the movement limit. The counters at the end go up whichever
        /// branch ran, including when no name matched.
        /// </summary>
        private void SpawnEnemy(GameObject enemyPrefab, LevelInfo levelData, int spawnNumber)
        {
            if (enemyPrefab.name.Contains("EnemyPlane1"))
            {
                Instantiate(enemyPrefab, new Vector3(spawnXPositions[spawnNumber], 
                                                     levelData.playerData.originPos.y + 
                                                     levelData.playerData.heightLimit + 1.0f,
                                                     levelData.playerData.originPos.z - 2.0f),
                    Quaternion.identity);
            }
            else if (enemyPrefab.name.Contains("EnemyPlane2"))
            {
                float heightPos = UnityEngine.Random.Range(-levelData.playerData.heightLimit, levelData.playerData.heightLimit);
                Instantiate(enemyPrefab,
                            new Vector3(spawnXPositions[spawnNumber],
                                        heightPos,
                                        levelData.playerData.originPos.z + 70f),
                                 Quaternion.Euler(new Vector3(0f,180f,0f)));
            }
            else if (enemyPrefab.name.Contains("EnemyPlane3"))
            {
                Instantiate(enemyPrefab, new Vector3(spawnXPositions[spawnNumber], 
                                                     levelData.playerData.originPos.y -
                                                     levelData.playerData.heightLimit -
                                                     1.0f, 
                                                     levelData.playerData.originPos.z - 4.0f),
                            Quaternion.identity);
            }
            else if (enemyPrefab.name.Contains("EnemyZeppelin"))
            {
                float heightPos = UnityEngine.Random.Range(-levelData.playerData.heightLimit, levelData.playerData.heightLimit);
                // About half of zeppelins come from the +x side with a yaw of 250 to 270 degrees,
                // and the rest mirror it with -250 to -270.
                if (UnityEngine.Random.value > 0.5)
                {
                    Instantiate(enemyPrefab, new Vector3(levelData.playerData.originPos.x + levelData.playerData.movementLimit + 20f, heightPos,
                                                     levelData.playerData.originPos.z + 20f),
                       Quaternion.Euler(0f, ((UnityEngine.Random.value * 20f) + 250f), 0f));
                }
                else
                {
                    Instantiate(enemyPrefab, new Vector3(levelData.playerData.originPos.x - levelData.playerData.movementLimit - 20f, heightPos,
                                                     levelData.playerData.originPos.z + 20f),
                       Quaternion.Euler(0f, ((UnityEngine.Random.value * -20f) - 250f), 0f));
                }
            }
            enemiesOnScreen++;
            levelData.scoreData.spawnEnemy++;
        }

        /// <summary>
        /// Splits the 2 * movementLimit span into lanes about 2.7 units wide. With movementLimit
        /// 8.1 and origin x 0 there are 6 lanes from -6.75 to 6.75 in steps of 2.7. A limit below
        /// 1.35 rounds to zero lanes, which makes spawnAmount 0.
        /// </summary>
        private void SetSpawnXPositions(Player playerData)
        {
            float width = 2.7f;
            int numberOfPosition = Mathf.RoundToInt((playerData.movementLimit * 2) / width);
            spawnXPositions = new float[numberOfPosition];
            for (int i = 0; i < spawnXPositions.Length; i++)
            {
                spawnXPositions[i] = playerData.originPos.x - playerData.movementLimit -
                    (width / 2f) + (float)(i + 1) / numberOfPosition * (playerData.movementLimit * 2);
            }
        }

        /// <summary>
        /// Shuffles in place: each index swaps with a random index anywhere in the array.
        /// </summary>
        private void Shuffle(float[] floats)
        {
            for (int i = 0; i < floats.Length; i++)
            {
                float tmp = floats[i];
                int r = Random.Range(0, floats.Length);
                floats[i] = floats[r];
                floats[r] = tmp;
            }
        }

        /// <summary>
        /// Pauses the FSM coroutine for timer seconds of CoroutineManager time, then resumes it.
        /// </summary>
        private IEnumerable DelaySpawn(float timer, CoroutineBase theFSM)
        {
            theFSM.Pause();
            yield return new CoroutineManager.WaitForSeconds(timer);
            theFSM.Resume();
        }
    }

    /// <summary>
    /// Configures the chosen boss prefab for the current wave and instantiates it; it stays in this
    /// state until the "BossRemove" message.
    /// </summary>
    public class SpawnBoss : TFSMState
    {
        private static int bossId;

        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
            int level = info.scoreData.wave;

            // When coming from BossMessage, it uses the announced boss so the warning matches;
            // from any other state it picks at random.
            if (info.previousState.GetType() == typeof(BossMessage))
            {
                bossId = BossMessage.curBossId;
            }
            else
            {
                bossId = Random.Range(0, info.enemyData.bosses.Length);
            }

            GameObject bossObject = info.enemyData.bosses[bossId];

            // For defined waves the values come from the per-wave arrays at level - 1. The Horton
            // turret uses the same rate, volley and shot counts for both its spread and straight
            // attacks.
            if (level <= info.enemyData.definedWave)
            {
                switch (bossId)
                {
                    case 0: //Horton boss
                        BossHorton bossHorton = bossObject.GetComponent<BossHorton>();
                        BossTurret bossHortonTurret = bossHorton.turret.GetComponent<BossTurret>();

                        bossHorton.numberOfTurret = info.enemyData.hortonTurretCount[level - 1];
                        bossHortonTurret.health = info.enemyData.hortonTurretHealth[level - 1];
                        bossHortonTurret.damage = info.enemyData.hortonTurretDamage[level - 1];
                        bossHortonTurret.spreadShootCooldown = info.enemyData.hortonRateOfFire[level - 1];
                        bossHortonTurret.straightShootCooldown = info.enemyData.hortonRateOfFire[level-1];
                        bossHortonTurret.spreadAttackInterval = info.enemyData.hortonVolleyFire[level - 1];
                        bossHortonTurret.straightAttackInterval = info.enemyData.hortonVolleyFire[level - 1];
                        bossHortonTurret.spreadShotsPerAttack = info.enemyData.hortonShotsPerVolley[level - 1];
                        bossHortonTurret.straightShotsPerAttack = info.enemyData.hortonShotsPerVolley[level - 1];
                        bossHorton.attackType = info.enemyData.hortonAttackStyle[level - 1];
                        break;
                    case 1: // KAMIKAZE
                        KamikazeController bossKamikaze = bossObject.GetComponent<KamikazeController>();
                        BossKamikaze kamikazePlane = bossKamikaze.kamikazePlane.GetComponent<BossKamikaze>();
                        bossKamikaze.maxWave = info.enemyData.kamikazeSpawnCount[level - 1];
                        kamikazePlane.health = info.enemyData.kamikazeHealth[level - 1];
                        kamikazePlane.damage = info.enemyData.kamikazeDamage[level - 1];
                        kamikazePlane.speed = info.enemyData.kamikazeSpeed[level - 1];
                        bossKamikaze.overrideFormation = info.enemyData.kamikazeAttackStyle[level - 1];
                        break;
                    case 2: // ARADO
                        BossArado bossArado = bossObject.GetComponent<BossArado>();
                        bossArado.health = info.enemyData.aradoHealth[level - 1];
                        bossArado.rocketDamage = info.enemyData.aradoRocketDamage[level - 1];
                        bossArado.rocketCooldown = info.enemyData.aradoRocketRateOfFire[level - 1];
                        bossArado.rocketAmmo = info.enemyData.aradoRocketCount[level - 1];
                        bossArado.damage = info.enemyData.aradoBulletDamage[level - 1];
                        bossArado.gunCooldown = info.enemyData.aradoRateOfFire[level - 1];
                        bossArado.gunType = info.enemyData.aradoAttackStyle[level - 1];
                        break;
                }
            }
            else
            {
                // Past the defined waves, fixed amounts are added to the prefab's current values
                // each time that boss spawns, so they build up. An Arado at 1000 health reaches
                // 1200, then 1400 on its next appearance.
                switch (bossId)
                {
                    case 0:
                        BossTurret bossHortonTurret = bossObject.GetComponent<BossHorton>().turret.GetComponent<BossTurret>();
                        bossHortonTurret.health += 75f;
                        bossHortonTurret.damage += 1f;
                        break;
                    case 1:
                        KamikazeController bossKamikaze = bossObject.GetComponent<KamikazeController>();
                        BossKamikaze kamikazePlane = bossKamikaze.kamikazePlane.GetComponent<BossKamikaze>();
                        bossKamikaze.maxWave += 5;
                        kamikazePlane.health += 12f;
                        kamikazePlane.speed += 2.5f;
                        break;
                    case 2:
                        BossArado bossArado = bossObject.GetComponent<BossArado>();
                        bossArado.health += 200f;
                        bossArado.rocketDamage += 5f;
                        bossArado.damage += 1f;
                        break;
                }
            }
            
            // The spawn offset depends on the boss: Horton 20 units above and 5 back on z,
            // Kamikaze 60 forward on z, Arado 10 back on z and turned 180 degrees.
            if (bossId == 0)
            {
                Instantiate(bossObject, new Vector3(info.playerData.originPos.x,
                                     info.playerData.originPos.y + 20f,
                                     info.playerData.originPos.z - 5f), Quaternion.identity);
            }
            else if (bossId == 1)
            {
                Instantiate(bossObject, new Vector3(info.playerData.originPos.x,
                                     info.playerData.originPos.y +
                                     0f,
                                     info.playerData.originPos.z + 60f), Quaternion.identity);
            }
            else if (bossId == 2)
            {
                Instantiate(bossObject, new Vector3(info.playerData.originPos.x,
                                     info.playerData.originPos.y +
                                     0f,
                                     info.playerData.originPos.z - 10f),
                            Quaternion.Euler(0f,180f,0f));
            }
        }

        /// <summary>
        /// No transition from here. OnBossRemove or OnPlayerDie moves the level on.
        /// </summary>
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    /// <summary>
    /// A step machine keyed by tutorialState. The keyboard path goes 0 to 1, 2, 3, 4, 5, 6, 7 and
    /// then 8. The joypad path goes 0 to 9, 10, 11, 12, 7 and then 8. Values 1, 3, 5, 7, 9 and 11
    /// have no branch here, so this class never moves on from them; tutorialState is public static,
    /// so outside code can change it.
    /// </summary>
    public class Tutorial : TFSMState
    {
        public static int tutorialState;
        /// <summary>
        /// Set only in PrepareToExecute, so every 5-second timeout below counts from the start of
        /// the tutorial, not from each step.
        /// </summary>
        public static float startTime;

        private bool moveLeft, moveRight, moveUp, moveDown, shoot;
        private float shootTime, tutorialTimer;

        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
			// Skipping starts at step 8, which switches to RegularEnemySpawn on the first tick.
			if( info.optionsData.skipTutorial )
			{
				tutorialState = 8;
			}
			else
			{
				tutorialState = -1;
			}
            startTime = Time.time;
            shootTime = 0f;
            tutorialTimer = 5f;

            moveLeft = moveRight = moveUp = moveDown = shoot = false;
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelInfo info = obj as LevelInfo;
            if (tutorialState == -1)
            {
                if (Time.time > startTime + 1f)
                {
                    tutorialState++;
                }
            }
            else if (tutorialState == 0)
            {
                if (info.scoreData.selectedControl == 0)
                {
                    info.guiData.tutorialJoypad.SetActive(true);
                    tutorialState = 9;
                }
                else
                {
                    info.guiData.tutorialX.SetActive(true);
                    tutorialState++;
                }

            }
            else if (tutorialState == 2)
            {
                // Left and right count once the player passes a third of movementLimit on each
                // side, for example beyond 3 units each way with a limit of 9.
                if (info.playerObject.transform.position.x < -(info.playerData.movementLimit / 3f))
                {
                    moveLeft = true;
                }
                else if (info.playerObject.transform.position.x > info.playerData.movementLimit / 3f)
                {
                    moveRight = true;
                }
                if ((moveLeft && moveRight) || Time.time - startTime > tutorialTimer)
                {
                    info.guiData.tutorialY.SetActive(true);
                    tutorialState++;
                }
            }
            else if (tutorialState == 4)
            {
                // Up and down count once the player passes a quarter of heightLimit above or below
                // zero.
                if (info.playerObject.transform.position.y > info.playerData.heightLimit / 4f)
                {
                    moveUp = true;
                }
                else if (info.playerObject.transform.position.y < -(info.playerData.heightLimit / 4f))
                {
                    moveDown = true;
                }
                if ((moveUp && moveDown) || Time.time - startTime > tutorialTimer)
                {
                    info.guiData.tutorialShoot.SetActive(true);
                    tutorialState++;
                }
            }
            else if (tutorialState == 6)
            {
                // The timeout also counts as a shot. Either way, the step finishes one second
                // after the first recorded shot time.
                if (Input.GetButton("Fire1") || Time.time - startTime > tutorialTimer)
                {
                    shoot = true;
                    if (shootTime == 0f)
                    {
                        shootTime = Time.time;
                    }
                }
                if (shoot && shootTime != 0f && Time.time > shootTime + 1f)
                {
                    info.guiData.tutorialComplete.SetActive(true);
                    tutorialState++;
                }
            }
            else if (tutorialState == 8)
            {
				// disable tutorial
				info.optionsData.skipTutorial = true;
                info.AlterState(typeof(RegularEnemySpawn));
            }
            else if (tutorialState == 10)
            {
                if (info.playerObject.transform.position.x < -(info.playerData.movementLimit / 3f))
                {
                    moveLeft = true;
                }
                else if (info.playerObject.transform.position.x > info.playerData.movementLimit / 3f)
                {
                    moveRight = true;
                }
                if (info.playerObject.transform.position.y > info.playerData.heightLimit / 4f)
                {
                    moveUp = true;
                }
                else if (info.playerObject.transform.position.y < -(info.playerData.heightLimit / 4f))
                {
                    moveDown = true;
                }
                // The joypad step needs all four directions, unless the shared timeout has already
                // passed.
                if ((moveLeft && moveRight && moveUp && moveDown) || Time.time - startTime > tutorialTimer)
                {
                    info.guiData.tutorialShootJoypad.SetActive(true);
                    tutorialState++;
                }
            }
            else if (tutorialState == 12)
            {
                // On the joypad path the on-screen fire button stands in for the "Fire1" input.
                if (Player.Idle.fireButton.IsPressed || Time.time - startTime > tutorialTimer)
                {
                    shoot = true;
                    if (shootTime == 0f)
                    {
                        shootTime = Time.time;
                    }
                }
                if (shoot && shootTime != 0f && Time.time > shootTime + 1f)
                {
                    info.guiData.tutorialComplete.SetActive(true);
                    tutorialState = 7;
                }
            }

            return null;
        }
    }

    #region gameplay
    void Awake()
    {

    }

    /// <summary>
    /// Unity calls OnEnable before Start, so StopMusic here stops the loop OnEnable just began.
    /// Score and missions reset only when GameOverController.GameContinue is false. StartFSM only
    /// registers states; ticking waits for GameIntroDone.
    /// </summary>
    void ResetLevel()
    {
        SpawnPlayer();

        if (!GameOverController.GameContinue)
        {
            scoreData.ResetScore();
            GetComponent<MissionsController>().InitializeMissions();
        }

        AudioController.StopMusic();

        StartFSM();
    }

    /// <summary>
    /// Called from RegularEnemySpawn at the start of each wave.
    /// </summary>
    void SaveGameWave()
    {
        saveController.SaveArmoryStatus();
        saveController.SavePlayerRecords();
        saveController.SaveMissionRecords();
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        //Game Setup
        guiObject = GameObject.FindGameObjectWithTag("GUI");
        // Scene objects are found by tag. The GUI, Score and Saved Game objects supply the
        // components cached below, while the audio object is only checked for presence.
        scoreObject = GameObject.FindGameObjectWithTag("Score");
        saveObject = GameObject.FindGameObjectWithTag("Saved Game");
        audioObject = GameObject.FindGameObjectWithTag("Audio");

        if (guiObject)
        {
            guiData = guiObject.GetComponent<GUIInterface>();
            // Gives the GUI a back-reference to this level.
            guiData.levelData = this;
        }
        else
        {
            Debug.LogError("No GUI present in this level");
            Application.Quit();
        }
        if (scoreObject)
        {
            scoreData = scoreObject.GetComponent<CurrentScore>();
        }
        else
        {
            Debug.LogError("No score object present in this level");
            Application.Quit();
        }
        if(saveObject)
        {
            saveController = saveObject.GetComponent<SaveGameController>();
            missionsData = saveObject.GetComponent<SavedMissions>();
            armoryData = saveObject.GetComponent<ArmoryStatus>();
            recordsData = saveObject.GetComponent<PlayerRecords>();
			optionsData = saveObject.GetComponent<SavedOptions>();
        }
        else
        {
            Debug.LogError("No saved game detected");
            Application.Quit();
        }
        if(audioObject == false)
        {
            Debug.LogError("No audio object in this level");
            Application.Quit();
        }

        // The order matters: guiData and scoreData must be set before ResetLevel, which uses them
        // in SpawnPlayer, and fadeLayerUI must be cached before EndGame can run.
        enemyData = GetComponent<EnemyStats>();
        fadeLayerUI = guiData.fadeLayer;
        ResetLevel();
    }

    /// <summary>
    /// Each nested state type is registered with this class's type. None becomes current until
    /// AlterState is called.
    /// </summary>
    void StartFSM()
    {
        TFSM.Instance.RegisterState<Tutorial>(this.GetType());
        TFSM.Instance.RegisterState<RegularEnemySpawn>(this.GetType());
        TFSM.Instance.RegisterState<BossMessage>(this.GetType());
        TFSM.Instance.RegisterState<SpawnBoss>(this.GetType());
        TFSM.Instance.RegisterState<EndGame>(this.GetType());
    }

    void SpawnPlayer()
    {
        // Player.Idle is configured before the player is instantiated. Control type 0 enables both
        // on-screen sticks; any other value hides the left stick and clears analogPad, while the
        // fire button still comes from joystickRight.
        Player.Idle.controlType = scoreData.selectedControl;
        Debug.Log("Control Type = " + scoreData.selectedControl +
                " -------------------------------------------------------");
        Player.Idle.gameMode = scoreData.selectedMode;

        if (scoreData.selectedControl == 0)
        {
            guiData.joystickLeft.SetActive(true);
            guiData.joystickRight.SetActive(true);
            Player.Idle.analogPad = guiData.joystickLeft.GetComponent<UIJoystickButton>();
            Player.Idle.fireButton = guiData.joystickRight.GetComponent<FireButton>();
        }
        else
        {
            guiData.joystickLeft.SetActive(false);
            Player.Idle.analogPad = null;
            Player.Idle.fireButton = guiData.joystickRight.GetComponent<FireButton>();
        }

        // A pilot index outside 0 to 4 instantiates nothing. The tag lookup below depends on the
        // spawned prefab carrying the "Player" tag.
        switch (scoreData.selectedPilot)
        {
            case 0: //US
                if (playerUS == null)
                {
                    playerUS = Resources.Load("PlayerUS", typeof(GameObject)) as GameObject;
                }
                Instantiate(playerUS, Vector3.zero, Quaternion.identity);
                break;
            case 1: //RUS
                if (playerRUS == null)
                {
                    playerRUS = Resources.Load("PlayerRUS", typeof(GameObject)) as GameObject;
                }
                Instantiate(playerRUS, Vector3.zero, Quaternion.identity);
                break;
            case 2: //UK
                if (playerUK == null)
                {
                    playerUK = Resources.Load("PlayerUK", typeof(GameObject)) as GameObject;
                }
                Instantiate(playerUK, Vector3.zero, Quaternion.identity);
                break;
            case 3: //French
                if (playerFrench == null)
                {
                    playerFrench = Resources.Load("PlayerFrench", typeof(GameObject)) as GameObject;
                }
                Instantiate(playerFrench, Vector3.zero, Quaternion.identity);
                break;
            case 4: //Indonesian
                if (playerInd == null)
                {
                    playerInd = Resources.Load("PlayerEndonesa", typeof(GameObject)) as GameObject;
                }
                Instantiate(playerInd, Vector3.zero, Quaternion.identity);
                break;
        }

        playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject)
        {
            playerData = playerObject.GetComponent<Player>();
        }
        else
        {
            Debug.LogError("No player is present in this level");
            Application.Quit();
        }

        // Survival uses a near clip of 5, camera shake and a visible force field. Hunting parents
        // the camera to the player at a per-pilot offset, with a near clip of 0.1, no shake and no
        // force field. Other modes leave the camera as it is.
        if (scoreData.selectedMode == CurrentScore.gameModes.MODE_SURVIVAL) //survival mode
        {
            Camera.main.nearClipPlane = 5f;
            Camera.main.GetComponent<CameraShake>().shakeEnabled = true;
            playerData.forceField.renderer.enabled = true;
        }
        else if (scoreData.selectedMode == CurrentScore.gameModes.MODE_HUNTING) //hunting mode
        {
            Camera.main.transform.parent = playerObject.transform;
            if (scoreData.selectedPilot == 4)
            {
                Camera.main.transform.localPosition = new Vector3(0f, 0.8f, -0.5f);
            }
            else
            {
                Camera.main.transform.localPosition = new Vector3(0f, 0.5f, -0.7f);
            }
            Camera.main.nearClipPlane = 0.1f;
            Camera.main.GetComponent<CameraShake>().shakeEnabled = false;
            playerData.forceField.renderer.enabled = false;
        }
    }

    void Update()
    {
        // Escape toggles pause only during RegularEnemySpawn or SpawnBoss. It broadcasts the same
        // message as the GUI button, so both go through OnPauseButtonPress. The null check covers
        // the time before GameIntroDone.
        if (Input.GetKeyDown(KeyCode.Escape) && CurrentState != null)
        {
            if (CurrentState.GetType() == typeof(RegularEnemySpawn) ||
                CurrentState.GetType() == typeof(SpawnBoss))
            {
                if (isPaused)
                {
                    Messenger.Broadcast<bool>("PauseButtonPress", false);
                }
                else
                {
                    Messenger.Broadcast<bool>("PauseButtonPress", true);
                }
            }
        }
    }

    /// <summary>
    /// The tween value is clamped to 0..1 and used as the alpha of a black overlay.
    /// </summary>
    private void UpdateFading(float newAlpha)
    {
        fadeLayerUI.color = new Color(0, 0, 0, Mathf.Clamp01(newAlpha));
    }
}
