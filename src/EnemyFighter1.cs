/*
 * Flies an enemy fighter through a timed sequence driven by iTween and TFSM. Intro swoops it in
 * and rolls it, Alive flies it toward the player while FireTimer shoots bursts, and Exit banks it
 * off to one side before it is removed. Transitions come from iTween oncomplete callbacks that
 * call AlterState or DestroyThis on this object, while ExecuteFSM lets TFSM run the current state
 * every 0.1 seconds. Intro and Exit swap health for 1000 and restore it in ExecutionDone. Die
 * replaces the flight with a gravity fall and a spin ending in DestroyThis.
 */
using System.Collections;
using UnityEngine;

public class EnemyFighter1 : RegularEnemy, ITFSMClient
{
    private TFSMState currentState;
    public GameObject debris;
    /// <summary>
    /// Set on first terrain contact; afterwards water contact no longer spawns splashes.
    /// </summary>
    private bool hitTerrain;

    public GameObject cannon1;
    public GameObject cannon2;

    private bool fsmIsRunning;
    /// <summary>
    /// Real health kept while Intro or Exit sets health to 1000.
    /// </summary>
    private float tempHealth;
    private TFSMState previousState;
    private bool fireTimerIsRunning;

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
    /// Also the target of iTween oncomplete callbacks, which pass the next state type as
    /// oncompleteparams.
    /// </summary>
    void AlterState(System.Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

    /// <summary>
    /// Reached through iTween oncomplete at the end of Exit or Die; announces removal and stops the
    /// hit-timer coroutine before destroying.
    /// </summary>
    void DestroyThis()
    {
        EnemyRemoved();
        Destroy(gameObject);
    }

	// Use this for initialization
	protected override void Start ()
	{
	    base.Start();

        StartFSM();
	}
	
    /// <summary>
    /// Switches to Die, then lets the base count the kill and broadcast EnemyDie.
    /// </summary>
    protected override void EnemyDies()
    {
        AlterState(typeof(Die));
        base.EnemyDies();
    }

    IEnumerable ExecuteFSM()
    {
        fsmIsRunning = true;
        while (fsmIsRunning)
        {
            TFSM.Instance.Execute(this);
            yield return new CoroutineManager.WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Shoots bursts only while the player exists, is alive and is between 10 and 40 units away.
    /// Both timers start one period in the past, so the first burst does not wait out a full
    /// interval or cooldown. Example with attackInterval 2, shootCooldown 0.3 and shotsPerAttack 3:
    /// shots go out about 0.4 s apart, then pause until more than 2 s after the burst began.
    /// </summary>
    IEnumerable FireTimer()
    {
        fireTimerIsRunning = true;

        Transform myTransform = transform;
        Player playerData = levelData.playerData;
        // Captured once; with no player the loop keeps polling without shooting.
        Transform playerTransform = null;
        if (playerData)
        {
            playerTransform = playerData.transform;
        }

        float lastAttackTime = Time.time - attackInterval;
        float lastShootTime = Time.time - shootCooldown;
        int shotsCount = 0;

        while (fireTimerIsRunning)
        {
            if (playerData && playerData.IsAlive())
            {
                float distance = Vector3.Distance(myTransform.position, playerTransform.position);

                // Only shoot if close to the player
                if (distance > 10f && distance < 40f)
                {
                    if (Time.time - lastAttackTime > attackInterval)
                    {
                        shotsCount = 0;
                        lastAttackTime = Time.time;
                    }
                    if (Time.time - lastShootTime > shootCooldown && shotsCount < shotsPerAttack)
                    {
                        Shoot(cannon1.transform);
                        Shoot(cannon2.transform);
                        AudioController.Play("enemy bullet", myTransform);
                        shotsCount++;
                        lastShootTime = Time.time;
                    }
                }
            }

            // Wait for the next round of the fire timer
            yield return new CoroutineManager.WaitForSeconds(0.1f);
        }
    }

    void OnDisable()
    {
        fsmIsRunning = false;
        fireTimerIsRunning = false;
    }

    /// <summary>
    /// Water is matched by tag here. Terrain contact spawns three explosions offset by ±0.1 in x
    /// and y, removed after 2, 1.5 and 1.8 seconds.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Water" && !hitTerrain)
        {
            GameObject splashGO = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
            Destroy(splashGO,2);
        }

        if (other.gameObject.tag == "Terrain")
        {
            hitTerrain = true;
            GameObject explosionGO1 = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
            GameObject explosionGO2 = Instantiate(explosion, transform.position - new Vector3(0.1f, 0.1f, 0), Quaternion.identity) as GameObject;
            GameObject explosionGO3 = Instantiate(explosion, transform.position + new Vector3(0.1f, 0.1f, 0), Quaternion.identity) as GameObject;
            Destroy(explosionGO1, 2);
            Destroy(explosionGO2, 1.5f);
            Destroy(explosionGO3, 1.8f);
        }
    }

    /// <summary>
    /// Spawns a bullet 0.5 units ahead of the cannon with this fighter's damage, plus a muzzle
    /// effect when one is assigned.
    /// </summary>
    void Shoot(Transform cannon)
    {
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, cannon.rotation) as GameObject;
        Bullet bulletScript = bulletGameObject.GetComponent<Bullet>();
        bulletScript.damage = damage;
        if (muzzle)
        {
            Instantiate(muzzle, cannon.position + cannon.forward * 0.5f, Quaternion.identity);
        }
    }

    /// <summary>
    /// Registers the four states for this type, enters Intro, then starts the polling loop.
    /// </summary>
    void StartFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(EnemyFighter1));
        TFSM.Instance.RegisterState<Alive>(typeof(EnemyFighter1));
        TFSM.Instance.RegisterState<Exit>(typeof(EnemyFighter1));
        TFSM.Instance.RegisterState<Die>(typeof(EnemyFighter1));

        AlterState(typeof(Intro));
        CoroutineManager.StartCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Starts FireTimer without keeping a handle, so ExecutionDone stops it only by clearing the
    /// flag and the loop ends at its next poll. Flies the fighter linearly at its speed to 10 units
    /// beyond the player's origin z (z = 10 without a player). iTween then calls AlterState with
    /// Exit.
    /// </summary>
    public class Alive : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            CoroutineManager.StartCoroutine(me.FireTimer());

            float playerPosZ;
            if (me.levelData.playerObject)
            {
                playerPosZ = me.levelData.playerData.originPos.z;
            }
            else
            {
                playerPosZ = 0;
            }

            iTween.MoveTo(me.gameObject, iTween.Hash("z", playerPosZ + 10, "speed", me.speed, "easetype", iTween.EaseType.linear, "oncomplete", "AlterState", "oncompleteparams", typeof (Exit)));
            AudioController.Play("Fly Normal", me.transform);
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            iTween.Stop(me.gameObject);
            me.fireTimerIsRunning = false;
        }
    }

    /// <summary>
    /// Spawns debris half a unit to the right (removed after 3 s) and an explosion, pitches the
    /// nose to 20 degrees, and hands the body to physics with gravity. iTween RotateBy amounts are
    /// in full turns, so z = 2 spins it twice over 4 seconds before calling DestroyThis.
    /// </summary>
    public class Die : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            GameObject debris = (GameObject)Instantiate(me.debris, me.transform.position + me.transform.right * 0.5f, me.debris.transform.rotation);
            Destroy(debris, 3);
            Instantiate(me.explosion, me.transform.position, me.transform.rotation);
            AudioController.Play("explosion");
            Camera.main.GetComponent<CameraShake>().Shake(0.5f, 1);
            me.transform.eulerAngles = new Vector3(20, me.transform.eulerAngles.y, me.transform.eulerAngles.z);
            me.GetComponent<Rigidbody>().useGravity = true;
            iTween.RotateBy(me.gameObject, iTween.Hash("z", 2, "time", 4, "oncomplete", "DestroyThis"));
            me.GetComponent<Rigidbody>().isKinematic = false;

            //Spawn Rewards
            me.rewards.SpawnReward(me.gameObject, me.levelData);
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            iTween.Stop(me.gameObject);
        }
    }

    /// <summary>
    /// If the fighter is left of the player's origin x, it heads to origin - limit - 2, otherwise
    /// to origin + limit + 2, at height limit + 1 and 7 units before the origin z, over 2 seconds.
    /// Example without a player (fallback 0, 0, 9, 4), from x = -3: target (-11, 5, -7). The
    /// quarter-turn roll toward that side ends in DestroyThis.
    /// </summary>
    public class Exit : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            me.tempHealth = me.health;
            // Health 1000 keeps the leaving fighter alive unless it takes 1000 damage;
            // ExecutionDone restores it.
            me.health = 1000;
            AudioController.Play("Fly Intro");

            float playerOriginX;
            float playerOriginZ;
            float playerMovementLimit;
            float playerHeightLimit;

            if (me.levelData.playerObject)
            {
                playerOriginX = me.levelData.playerData.originPos.x;
                playerOriginZ = me.levelData.playerData.originPos.z;
                playerMovementLimit = me.levelData.playerData.movementLimit;
                playerHeightLimit = me.levelData.playerData.heightLimit;
            }
            else
            {
                playerOriginX = 0;
                playerOriginZ = 0;
                playerMovementLimit = 9;
                playerHeightLimit = 4;
            }

            if (me.transform.position.x < playerOriginX)
            {
                iTween.MoveTo(me.gameObject, iTween.Hash("x", playerOriginX - playerMovementLimit - 2, "y", playerHeightLimit + 1, "z", playerOriginZ - 7, "time", 2));
                iTween.RotateBy(me.gameObject, iTween.Hash("z", -0.25, "time", 2, "oncomplete", "DestroyThis"));
            }
            else
            {
                iTween.MoveTo(me.gameObject, iTween.Hash("x", playerOriginX + playerMovementLimit + 2, "y", playerHeightLimit + 1, "z", playerOriginZ - 7, "time", 2));
                iTween.RotateBy(me.gameObject, iTween.Hash("z", 0.25, "time", 2, "oncomplete", "DestroyThis"));
            }

            // Sends EnemyExit to the components on this object.
            me.SendMessage("EnemyExit");
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            me.health = me.tempHealth;
            iTween.Stop(me.gameObject);
        }
    }

    /// <summary>
    /// Over the first 2 seconds it moves to 55 units beyond the player's origin z while rolling to
    /// 180 on z. After a 2-second delay it moves over 1 second to a random height within
    /// ±heightLimit (0 without a player) and pitches x to 180. iTween then calls AlterState with
    /// Alive; with heightLimit 4 the height falls between -4 and 4.
    /// </summary>
    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            me.tempHealth = me.health;
            me.health = 1000;
            AudioController.Play("Fly Intro");

            float playerRangeY;
            float playerOriginZ;

            if (me.levelData.playerObject)
            {
                playerRangeY = Random.Range(-me.levelData.playerData.heightLimit, me.levelData.playerData.heightLimit);
                playerOriginZ = me.levelData.playerData.originPos.z;
            }
            else
            {
                playerRangeY = 0;
                playerOriginZ = 0;
            }

            iTween.MoveTo(me.gameObject, iTween.Hash("z", playerOriginZ+55, "time", 2));
            iTween.RotateTo(me.gameObject, iTween.Hash("z", 180, "time", 2, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(me.gameObject, iTween.Hash("y", playerRangeY, "time", 1, "delay", 2, "easetype", iTween.EaseType.linear));
            iTween.RotateTo(me.gameObject, iTween.Hash("x", 180, "time", 1, "delay", 2, "easetype", iTween.EaseType.linear, "oncomplete", "AlterState", "oncompleteparams", typeof(Alive)));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        /// <summary>
        /// Restores the health swapped for 1000 on entry and stops any tweens still running.
        /// </summary>
        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter1 me = (EnemyFighter1)obj;
            me.health = me.tempHealth;
            iTween.Stop(me.gameObject);
        }
    }
}
