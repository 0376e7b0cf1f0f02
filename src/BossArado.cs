/*
 * A boss enemy driven by a state machine that alternates a rocket pass and a gun pass, and that
 * crashes and is removed when it dies. Start registers the nested state classes and starts
 * ExecuteFSM, which calls TFSM.Instance.Execute every 0.15 s. Most states start iTween motion
 * whose oncomplete callback calls AlterState with the next state type, so tween completion drives
 * most transitions. The cycle is RocketIntro, RocketAlive, RocketOutro, SwitchWeapon, GunIntro,
 * GunAlive, GunOutro, SwitchWeapon and back to RocketIntro. The Alive states start RocketTimer or
 * GunTimer, which fire until their flag is cleared by ExecutionDone or OnDisable.
 */
using UnityEngine;

public class BossArado : Enemy, ITFSMClient
{
    /// <summary>
    /// cannon2 and cannon3 fire the gun patterns as a pair, one pattern call per cannon. cannon1 is
    /// the rocket launcher and is turned with LookAt before each rocket.
    /// </summary>
    public GameObject cannon2;
    public GameObject cannon1;
    public GameObject muzzle;
    public GameObject cannon3;
    public GameObject debrisWing;
    public GameObject debrisHead;
    public GameObject rocket;
    public GameObject bullet;
    public GameObject smoke;
    /// <summary>
    /// Loop flag for ExecuteFSM. It is set when the loop starts and cleared only by OnDisable.
    /// </summary>
    bool fsmIsRunning = false;
    /// <summary>
    /// Time.time when SwitchWeapon was entered. SwitchWeapon compares against it to end its pause.
    /// </summary>
    float startSwitchWeapon;
    /// <summary>
    /// Each flag keeps its firing coroutine looping. The coroutines poll it every 0.25 s, so
    /// clearing it stops firing within one wait.
    /// </summary>
    bool rocketTimerIsRunning = false;
    bool gunTimerIsRunning = false;
    /// <summary>
    /// Set on the first terrain contact. After that, water contact no longer spawns a splash.
    /// </summary>
    bool hitTerrain = false;
    /// <summary>
    /// Used once, in Die, to spawn the reward at the boss's position.
    /// </summary>
    public RewardSpawn rewards;

    /// <summary>
    /// previousState is read directly by SwitchWeapon to decide which weapon pass comes next.
    /// </summary>
    TFSMState previousState;
    TFSMState currentState;

    /// <summary>
    /// These properties expose the state fields through the ITFSMClient interface. The setters do
    /// no checks.
    /// </summary>
    public TFSMState CurrentState
    {
        get
        {
            return currentState;
        }
        set
        {
            currentState = value;
        }
    }

    public TFSMState PreviousState
    {
        get
        {
            return previousState;
        }
        set
        {
            previousState = value;
        }
    }

    /// <summary>
    /// Minimum seconds between rocket volleys. The check uses a strict greater-than and runs every
    /// 0.25 s. With a cooldown of 1.0, the volley fires on the check near 1.25 s, not at 1.0.
    /// </summary>
    public float rocketCooldown;
    /// <summary>
    /// Chooses the gun pattern in GunTimer: 0 straight, 1 spread, 2 double spread, 3 rotating
    /// straight, 4 rotating spread. Any other value fires no bullets, but the sound still plays and
    /// the cooldown still resets.
    /// </summary>
    public int gunType = 0;
    public float gunCooldown;

    public GameObject splash;

    Transform myTransform;

    public float rocketDamage;
    /// <summary>
    /// Number of rockets per volley. Each rocket gets its own random aim point. Zero or a negative
    /// value fires none, but the launch sound still plays.
    /// </summary>
    public int rocketAmmo;

    //States in the FSM
    public class Die : TFSMState
    {
        /// <summary>
        /// Crash sequence. It spawns the explosion and a smoke trail parented to the boss, drops
        /// debris, shakes the camera and hands the boss to gravity plus tweens.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            //Explosion
            Instantiate(arado.explosion, arado.transform.position, Quaternion.identity);
            AudioController.Play("explosion");
            GameObject smoke = Instantiate(arado.smoke, arado.transform.position, Quaternion.identity) as GameObject;
            // Parenting keeps the smoke on the falling boss. It will be named "Smoke(Clone)",
            // which is the name OnTriggerEnter looks up to stop its emission.
            smoke.transform.parent = arado.transform;

            //Debris
            GameObject wingDebris = Instantiate(arado.debrisWing, arado.transform.position + arado.debrisWing.transform.localPosition, arado.transform.rotation) as GameObject;
            Destroy(wingDebris, 4f);

            GameObject headDebris = (GameObject)Instantiate(arado.debrisHead, arado.transform.position + arado.debrisHead.transform.localPosition, arado.transform.rotation);
            Destroy(headDebris, 4f);

            Camera.main.GetComponent<CameraShake>().Shake(2.0f, 5.0f);

            arado.GetComponent<Rigidbody>().useGravity = true;

            //Smooth dive down
            iTween.RotateTo(arado.gameObject, iTween.Hash("x", 45f, "z", Random.Range(-30f, 30f), "time", 3f, "easetype", iTween.EaseType.easeInSine));
            iTween.MoveTo(arado.gameObject, iTween.Hash("z", arado.transform.position.z + arado.transform.forward.z * 20f,
                                                        "y", arado.transform.position.y - arado.transform.up.y * 40f, "time", 6f, "easetype", iTween.EaseType.easeInSine,
                                                        "oncomplete", "DestroyThis"));

            // The reward spawns at the moment of death, not when the wreck lands.
            arado.rewards.SpawnReward(arado.gameObject, arado.levelData);
        }

        /// <summary>
        /// Returns null: everything in this state happens through the tweens.
        /// </summary>
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    public class GunAlive : TFSMState
    {
        /// <summary>
        /// Flies the gun pass in toward the player at the boss's speed and stops 10 units in front
        /// of the player origin on z. Arrival switches to GunOutro. GunTimer fires for as long as
        /// this state lasts.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            float targetZ;
            // Without a player object, the stage origin z of 0 is used, so the pass ends at z =
            // 10.
            if (arado.levelData.playerObject)
                targetZ = arado.levelData.playerData.originPos.z;
            else
                targetZ = 0;

            iTween.MoveTo(arado.gameObject, iTween.Hash("z", targetZ + 10f,
											            "speed", arado.speed, "easetype", iTween.EaseType.linear, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.GunOutro)));

            CoroutineManager.StartCoroutine(arado.GunTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;
            // This runs on each 0.15 s FSM tick. It keeps the boss turned 180 degrees to face the
            // player, with a roll of Mathf.Sin(Time.time * 6) degrees, which stays within plus or
            // minus 1 degree.
            arado.myTransform.eulerAngles = new Vector3(0, 180, Mathf.Sin(Time.time * 6));
            return null;
        }

        /// <summary>
        /// Clearing the flag ends GunTimer on its next poll, so gunfire stops when this state is
        /// left.
        /// </summary>
        public override void ExecutionDone(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;
            arado.gunTimerIsRunning = false;
        }
    }

    public class GunIntro : TFSMState
    {
        /// <summary>
        /// Places the boss far ahead of the player and eases it in to 60 units ahead over 2 s, then
        /// switches to GunAlive.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            Vector3 originPos;
            float movementLimitX, movementLimitY;

            // Without a player, the defaults are origin (0,0,0), width 9 and height 4.
            if (arado.levelData.playerObject)
            {
                originPos = arado.levelData.playerData.originPos;
                movementLimitX = arado.levelData.playerData.movementLimit;
                movementLimitY = arado.levelData.playerData.heightLimit;
            }
            else
            {
                originPos = new Vector3(0, 0, 0);
                movementLimitX = 9.0f;
                movementLimitY = 4.0f;
            }

            // x and y are random within half the movement limits around the origin. With the
            // defaults, x is in -4.5..4.5, y is in -2..2 and z is 90.
            arado.transform.position = new Vector3(Random.Range(originPos.x - movementLimitX / 2f, originPos.x + movementLimitX / 2f),
																	      Random.Range(originPos.y - movementLimitY / 2f, originPos.y + movementLimitY / 2f),
															originPos.z) + Vector3.forward * 90;

            // A yaw of 180 turns the boss back toward the player, who sits at lower z.
            arado.transform.eulerAngles = new Vector3(0f, 180f, 0f);

            iTween.MoveTo(arado.gameObject, iTween.Hash("z", originPos.z + 60,
											            "time", 2f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.GunAlive)));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    public class GunOutro : TFSMState
    {
        /// <summary>
        /// Sends the boss 5 units behind and 10 units below the player origin at its normal speed,
        /// then hands over to SwitchWeapon.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            //Smooth motion to "outside the stage"
            float targetY, targetZ;

            if (arado.levelData.playerObject)
            {
                targetY = arado.levelData.playerData.originPos.y;
                targetZ = arado.levelData.playerData.originPos.z;
            }
            else
            {
                targetY = 0;
                targetZ = 0;
            }

            iTween.MoveTo(arado.gameObject, iTween.Hash("z", targetZ - 5,
                                                        "y", targetY - 10,
                                                        "speed", arado.speed, "easetype", iTween.EaseType.linear, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.SwitchWeapon)));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    public class RocketAlive : TFSMState
    {
        /// <summary>
        /// Flies the rocket pass away from the player to 60 units ahead on z at the boss's speed,
        /// then switches to RocketOutro. RocketTimer fires for as long as this state lasts.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            float targetZ;
            if (arado.levelData.playerObject)
                targetZ = arado.levelData.playerData.originPos.z;
            else
                targetZ = 0;

            iTween.MoveTo(arado.gameObject, iTween.Hash("z", targetZ + 60,
											            "speed", arado.speed, "easetype", iTween.EaseType.linear, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.RocketOutro)));

            CoroutineManager.StartCoroutine(arado.RocketTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;
            // eulerAngles (0,0,roll) sets the yaw to 0, so the boss faces +z, away from the
            // player, with the same plus or minus 1 degree roll as GunAlive.
            arado.myTransform.eulerAngles = Vector3.forward * Mathf.Sin(Time.time * 6);
            return null;
        }

        /// <summary>
        /// Clearing the flag ends RocketTimer on its next poll, so rockets stop when this state is
        /// left.
        /// </summary>
        public override void ExecutionDone(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;
            arado.rocketTimerIsRunning = false;
        }
    }

    public class RocketIntro : TFSMState
    {
        /// <summary>
        /// Enters the rocket pass from one side, off screen and slightly behind the player. The
        /// boss banks in and levels out, then switches to RocketAlive.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            //Smooth motion to the center of the stage
            float movementLimitX, movementLimitY;
			Vector3 originPos;

            if (arado.levelData.playerObject)
            {
                movementLimitX = arado.levelData.playerData.movementLimit;
                movementLimitY = arado.levelData.playerData.heightLimit;
                originPos = arado.levelData.playerData.originPos;
            }
            else
            {
                movementLimitX = 9.0f;
                movementLimitY = 4f;
                originPos = new Vector3(0, 0, 0);
            }

            //Random rotation between left & right
            if (Random.value > 0.5f)
            {
                arado.transform.position = new Vector3(originPos.x - movementLimitX - 10, originPos.y, originPos.z - 5);
                arado.transform.eulerAngles = new Vector3(0, 0, -60);
                iTween.MoveTo(arado.gameObject, iTween.Hash("x", originPos.x - 6,
                                                                "z", originPos.z + 10,
                                                              "y", Random.Range(originPos.y - movementLimitY / 2f, originPos.y + movementLimitY / 2f), "speed", arado.speed, "easetype", iTween.EaseType.linear));
                // Only the 3 s roll tween carries the oncomplete, so RocketAlive begins when the
                // boss has levelled out, whether or not the move has arrived.
                iTween.RotateTo(arado.gameObject, iTween.Hash("z", 0,
                                                              "time", 3f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.RocketAlive)));
            }
            else
            {
                arado.transform.position = new Vector3(originPos.x + movementLimitX + 10, originPos.y, originPos.z - 5);
                arado.transform.eulerAngles = new Vector3(0, 0, 60);
                iTween.MoveTo(arado.gameObject, iTween.Hash("x", originPos.x + 6,
                                                                "z", originPos.z + 10,
                                                            "y", Random.Range(originPos.y - movementLimitY / 2f, originPos.y + movementLimitY / 2f), "speed", arado.speed, "easetype", iTween.EaseType.linear));
                iTween.RotateTo(arado.gameObject, iTween.Hash("z", 0,
                                                              "time", 3f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.RocketAlive)));
            }

            AudioController.Play("Arado Intro");
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    public class RocketOutro : TFSMState
    {
        /// <summary>
        /// Pulls away 180 units ahead of the player origin over 3 s while sliding 15 units further
        /// out on the side the boss is already on. It rolls 45 degrees toward that side and then
        /// hands over to SwitchWeapon.
        /// </summary>
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            //Smooth motion to "outside the stage"
            float targetX, targetZ;
			if (arado.levelData.playerObject)
			{
				targetX = arado.levelData.playerData.originPos.x;
				targetZ = arado.levelData.playerData.originPos.z;
			}
			else
			{
				targetX = 0;
				targetZ = 0;
			}

			// A boss left of the origin moves further left and rolls to +45. A boss at or right of
			// the origin goes right and rolls to -45.
			if (arado.transform.position.x < targetX)
			{
				iTween.MoveTo(arado.gameObject, iTween.Hash("z", targetZ + 180,
											                "x", arado.transform.position.x - 15, "time", 3f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.SwitchWeapon)));

                iTween.RotateTo(arado.gameObject, iTween.Hash("z", 45,
                                                                        "time", 3f, "easetype", iTween.EaseType.linear));
            }
			else
			{
				iTween.MoveTo(arado.gameObject, iTween.Hash("z", targetZ + 180,
											                "x", arado.transform.position.x + 15, "time", 3f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "AlterState", "oncompleteparams", typeof(BossArado.SwitchWeapon)));

                iTween.RotateTo(arado.gameObject, iTween.Hash("z", -45,
                                                                        "time", 3f, "easetype", iTween.EaseType.linear));
            }
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    public class SwitchWeapon : TFSMState
    {
        /// <summary>
        /// Static, so every instance shares the same 4 s pause between passes.
        /// </summary>
        static float finishDelay = 4f;

        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;
            arado.startSwitchWeapon = Time.time;
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            BossArado arado = obj as BossArado;

            // The check runs on the 0.15 s FSM tick, so the switch happens between about 4.0 and
            // 4.15 s after entry.
            if (Time.time > arado.startSwitchWeapon + finishDelay)
            {
                // After the rocket pass, the gun pass comes next. After any other state, including
                // GunOutro, the rocket pass comes next. previousState must be set by then, or
                // GetType fails on null.
                if (arado.previousState.GetType() == typeof(BossArado.RocketOutro))
                    return typeof(BossArado.GunIntro);
                else
                    return typeof(BossArado.RocketIntro);
            }

            return null;
        }
    }

    /// <summary>
    /// iTween oncomplete callbacks call this by name with oncompleteparams as the argument, which
    /// is why it takes a System.Type. blinkCount is reset on every transition.
    /// </summary>
    void AlterState(System.Type nextState)
    {
		blinkCount = 0;
        TFSM.Instance.SetState(this, nextState);
    }

    /// <summary>
    /// Called by name from the end of the Die dive. The broadcast goes out before the object is
    /// destroyed, so listeners still receive a live reference.
    /// </summary>
    void DestroyThis()
    {
        Messenger.Broadcast<GameObject>("BossRemove", gameObject);
        Destroy(gameObject);
    }

    //Overrides
    protected override void EnemyDies()
    {
        AlterState(typeof(Die));
        Messenger.Broadcast<GameObject>("BossDie", gameObject);
    }

    //De-references
    void OnDisable()
    {
        fsmIsRunning = false;
        gunTimerIsRunning = false;
        rocketTimerIsRunning = false;
    }

    protected override void Start()
    {
        base.Start();
        // myTransform is cached before StartFSM, because the Alive states write through it on FSM
        // ticks.
        myTransform = transform;
        StartFSM();
    }

    void OnTriggerEnter(Collider other)
    {
        // Water only matters before the wreck has hit terrain. The smoke trail from Die, found by
        // its clone name, stops emitting, and a 2 s splash appears.
        if (other.gameObject.tag == "Water" && !hitTerrain)
        {
            Transform smokeTransform = transform.FindChild("Smoke(Clone)");
            if (smokeTransform)
                smokeTransform.GetComponent<ParticleEmitter>().emit = false;
            GameObject boom = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
            Destroy(boom, 2.0f);
        }
		else if (other.gameObject.tag == "Terrain")
		{
			// Terrain contact stops the smoke, sets hitTerrain and spawns two 2 s explosions, the
			// second one 4 units to the boss's right.
			Transform smokeTransform = transform.FindChild("Smoke(Clone)");
			if (smokeTransform)
				smokeTransform.GetComponent<ParticleEmitter>().emit = false;
			hitTerrain = true;
            GameObject boom = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
            GameObject boom2 = Instantiate(explosion, transform.position + transform.right * 4, Quaternion.identity) as GameObject;
            Destroy(boom, 2.0f);
            Destroy(boom2, 2.0f);
		}
    }

    void StartFSM()
    {
        //Register all the states that this FSM needs
        TFSM.Instance.RegisterState<RocketIntro>(typeof(BossArado));
        TFSM.Instance.RegisterState<RocketAlive>(typeof(BossArado));
        TFSM.Instance.RegisterState<RocketOutro>(typeof(BossArado));

        TFSM.Instance.RegisterState<GunIntro>(typeof(BossArado));
        TFSM.Instance.RegisterState<GunAlive>(typeof(BossArado));
        TFSM.Instance.RegisterState<GunOutro>(typeof(BossArado));

        TFSM.Instance.RegisterState<SwitchWeapon>(typeof(BossArado));

        TFSM.Instance.RegisterState<Die>(typeof(BossArado));

        // Spawn is announced before the first state is set and before the loop starts.
        Messenger.Broadcast<GameObject>("BossSpawn", gameObject);

        //Set inital state
        AlterState(typeof(RocketIntro));

        //Start executing the logic
        CoroutineManager.StartCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Ticks the current state every 0.15 s for as long as fsmIsRunning stays true.
    /// </summary>
    System.Collections.IEnumerable ExecuteFSM()
    {
        fsmIsRunning = true;
        while (fsmIsRunning)
        {
            TFSM.Instance.Execute(this);
            yield return new CoroutineManager.WaitForSeconds(0.15f);
        }
    }

    #region Extra Methods
    /// <summary>
    /// Fires a volley of rocketAmmo rockets whenever more than rocketCooldown seconds have passed
    /// since the last volley, checking every 0.25 s. The first volley is measured from when the
    /// coroutine starts.
    /// </summary>
    System.Collections.IEnumerable RocketTimer()
    {
        rocketTimerIsRunning = true;
        // The player reference is read once at start. While the player is not alive, no volleys
        // fire, but lastRocket keeps its old value, so firing resumes right away once the player
        // is alive again.
        Player playerData = levelData.playerData;
        float lastRocket = Time.time;

        while (rocketTimerIsRunning)
        {
            if (playerData.IsAlive())
            {
                if (Time.time - lastRocket > rocketCooldown)
                {
                    for (int i = 0; i < rocketAmmo; ++i)
                        ShootRocket(cannon1.transform, playerData.movementLimit, playerData.heightLimit, playerData.originPos);
                    AudioController.Play("Missile Launch");
                    lastRocket = Time.time;
                }
            }
            yield return new CoroutineManager.WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Same timing scheme as RocketTimer, using gunCooldown. Each shot fires the chosen gunType
    /// pattern from both cannons.
    /// </summary>
    System.Collections.IEnumerable GunTimer()
    {
        gunTimerIsRunning = true;
        Player playerData = levelData.playerData;
        float lastGun = Time.time;
        while (gunTimerIsRunning)
        {
            if (playerData.IsAlive())
            {
                if (Time.time - lastGun > gunCooldown)
                {
                    if (gunType == 0)
                    {
                        ShootStraight(cannon2.transform);
                        ShootStraight(cannon3.transform);
                    }
                    else if (gunType == 1)
                    {
                        ShootSpread(cannon2.transform);
                        ShootSpread(cannon3.transform);
                    }
                    else if (gunType == 2)
                    {
                        ShootDoubleSpread(cannon2.transform);
                        ShootDoubleSpread(cannon3.transform);
                    }
                    else if (gunType == 3)
                    {
                        // Opposite multipliers make the two cannons sweep in mirror image.
                        ShootRotateStraight(cannon2.transform, 1f);
                        ShootRotateStraight(cannon3.transform, -1f);
                    }
                    else if (gunType == 4)
                    {
                        ShootRotateSpread(cannon2.transform, -1f);
                        ShootRotateSpread(cannon3.transform, 1f);
                    }

                    AudioController.Play("Shoot Boss");

                    lastGun = Time.time;
                }
            }
            yield return new CoroutineManager.WaitForSeconds(0.25f);
        }
    }

    void ShootRotateStraight(Transform cannon, float multiplier)
    {
        // Both angles follow Time.time. At time 0 the yaw offset is 10 times the multiplier with
        // no extra pitch. Around time pi/2 the yaw offset passes 0 and the pitch offset reaches
        // 2.5.
        Vector2 shootAngle = new Vector2(2.5f * Mathf.Sin(Time.time), 10 * Mathf.Cos(Time.time));

        // Euler(180, y, 180) is the same rotation as yaw 180 + y, so bullets head along -z toward
        // the player, with y as the sideways offset. An x above or below 180 tilts them up or
        // down.
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f,
                                      Quaternion.Euler(180 + shootAngle.x, multiplier * shootAngle.y, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        // This bullet uses the same position and rotation as the previous one. The third bullet
        // always flies straight.
        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f,
                           Quaternion.Euler(180 + shootAngle.x, multiplier * shootAngle.y, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, -0f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
    }

    void ShootRotateSpread(Transform cannon, float multiplier)
    {
        // Same sweep as ShootRotateStraight, but with twice the pitch swing. Two fixed bullets at
        // plus and minus 2.5 degrees of yaw are added.
        Vector2 shootAngle = new Vector2(5 * Mathf.Sin(Time.time), 10 * Mathf.Cos(Time.time));
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f,
                                      Quaternion.Euler(180 + shootAngle.x, multiplier * shootAngle.y, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f,
                           Quaternion.Euler(180 + shootAngle.x, multiplier * shootAngle.y, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, -2.5f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, 2.5f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
    }

    /// <summary>
    /// Three parallel bullets, at 2 units left of the cannon, at its centre and at 2 units right of
    /// it, all flying straight.
    /// </summary>
    void ShootStraight(Transform cannon)
    {
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, 0f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f + cannon.right * -2f, Quaternion.Euler(180f, 0f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f + cannon.right * 2f, Quaternion.Euler(180f, 0f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
    }

    /// <summary>
    /// Two bullets diverging 5 degrees to each side.
    /// </summary>
    void ShootSpread(Transform cannon)
    {
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, -5f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, 5f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
    }

    /// <summary>
    /// Four bullets in a plus shape: plus and minus 5 degrees of yaw, and plus and minus 5 degrees
    /// of pitch via x values of 175 and 185.
    /// </summary>
    void ShootDoubleSpread(Transform cannon)
    {
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, -5f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(180f, 5f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(185f, 0f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(175f, 0f, 180)) as GameObject;
        bulletGameObject.GetComponent<Bullet>().damage = damage;

        Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
    }

    void ShootRocket(Transform cannon, float rangeX, float rangeY, Vector3 originPos)
    {
        // Turning the cannon itself means its forward vector both places the rocket and sets its
        // pitch and yaw. The roll is dropped to 0.
        cannon.transform.LookAt(new Vector3(originPos.x + Random.Range(-rangeX, rangeX), originPos.y + Random.Range(-rangeY, rangeY), originPos.z));
        GameObject rocketGameObject = Instantiate(rocket, cannon.position + cannon.forward * 0.5f,
                     Quaternion.Euler(cannon.eulerAngles.x, cannon.eulerAngles.y, 0)) as GameObject;
       
        // Damage is set on a Bullet found among the rocket's children, unlike the gun bullets,
        // where it sits on the root object.
        rocketGameObject.GetComponentInChildren<Bullet>().damage = rocketDamage;

        Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
    }
    #endregion

}
