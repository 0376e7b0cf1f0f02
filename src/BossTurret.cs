/*
 * Drives a boss turret part through a small state machine. StartFSM registers its states, enters
 * Intro, and starts a coroutine that asks TFSM to execute the current state every 0.1 seconds.
 * Each firing state starts FireTimer with a direction code: 0 fires straight, 1 sweeps starting at
 * the high yaw limit, and 2 sweeps starting at the low limit. Each firing state stops it by
 * clearing fireTimerIsRunning and destroying the stored coroutine. Intro parks the real health in
 * tempHealth behind a value of 1000. Death hands off to Die, which throws the turret with physics,
 * spawns effects and rewards, and destroys it after three seconds.
 */
using System.Collections;
using UnityEngine;

public class BossTurret : Enemy, ITFSMClient
{
    public GameObject splash;

    public RewardSpawn rewards;
    public GameObject indicator;
    /// <summary>
    /// Straight and spread firing each have their own interval, cooldown and burst size; FireTimer
    /// copies one set when it starts, so changes apply the next time a firing state begins.
    /// </summary>
    public float straightShootCooldown = 0.3f;
    public GameObject cannon2;
    public float straightAttackInterval = 3.0f;
    public int straightShotsPerAttack = 3;
    public int spreadShotsPerAttack = 3;
    public float spreadShootCooldown = 0.3f;
    public float spreadAttackInterval = 3.0f;
    public GameObject bullet;
    public GameObject smoke;
    /// <summary>
    /// When set, each shot fires one rocket from cannon1 aimed around the player instead of a
    /// bullet from each of cannon1 and cannon2.
    /// </summary>
    public bool isRocket;

    /// <summary>
    /// Loop flags read by ExecuteFSM and FireTimer; clearing either ends its coroutine at the next
    /// 0.1-second poll, and OnDisable and DestroyThis clear both.
    /// </summary>
    private bool fsmIsRunning;
    private bool fireTimerIsRunning;
    private CoroutineBase fireTimerCoroutine;
    private TFSMState currentState;
    private TFSMState previousState;
    /// <summary>
    /// Holds the real health while Intro replaces it with 1000; Intro's ExecutionDone writes it
    /// back, so damage taken during the intro is discarded.
    /// </summary>
    private float tempHealth;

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
    /// Asks the shared TFSM to switch this turret to the state registered under the given type.
    /// </summary>
    void AlterState(System.Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

	// Use this for initialization
	protected override void Start ()
	{
	    base.Start();
        
        StartFSM();
	}

    public GameObject cannon1;
 
    /// <summary>
    /// Stops both loops before destroying; a timer of zero or less destroys at once, otherwise
    /// Unity destroys after that many seconds (Die passes 3).
    /// </summary>
    void DestroyThis(float timer)
    {
        fsmIsRunning = false;
        fireTimerIsRunning = false;

        if (timer <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject, timer);
        }
    }

    

    /// <summary>
    /// Does not call the base version, so the kill counter is not incremented and BossPartDie is
    /// broadcast in place of EnemyDie.
    /// </summary>
    protected override void EnemyDies()
    {
        AlterState(typeof(Die));
        Messenger.Broadcast("BossPartDie", gameObject);
    }

    /// <summary>
    /// Runs until fsmIsRunning is cleared; each pass lets TFSM run the current state, then waits
    /// 0.1 seconds.
    /// </summary>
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
    /// Fires bursts while fireTimerIsRunning. A new burst starts once more than attackInterval
    /// seconds pass since the last one. Within a burst, a shot goes out when more than
    /// shootCooldown has passed and fewer than shotsPerAttack have fired. With the defaults (3 s,
    /// 0.3 s, 3 shots) and 0.1 s polling, three shots go out roughly 0.4 s apart, then the turret
    /// waits out the rest of the 3 s. Both timers start at the current time, so the first shot
    /// waits one cooldown.
    /// </summary>
    IEnumerable FireTimer(int direction)
    {
        fireTimerIsRunning = true;

        Transform myTransform = transform;
        Player playerData = levelData.playerData;

        float attackInterval;
        float shootCooldown;
        int shotsPerAttack;

        if (direction == 0)
        {
            attackInterval = straightAttackInterval;
            shootCooldown = straightShootCooldown;
            shotsPerAttack = straightShotsPerAttack;
        }
        else
        {
            attackInterval = spreadAttackInterval;
            shootCooldown = spreadShootCooldown;
            shotsPerAttack = spreadShotsPerAttack;
        }

        float lastAttackTime = Time.time;
        float lastShootTime = Time.time;
        int shotsCount = 0;

        // The sweep spans 15 degrees either side of the original yaw; with originRot.y = 180 it
        // covers 165 to 195.
        float minRotation = originRot.y - 15f;
        float maxRotation = originRot.y + 15f;

        // Sweeps start at an end of the range: direction 1 at the maximum, turning down; direction
        // 2 at the minimum, turning up. Direction 0 keeps the current facing.
        if (direction == 1)
        {
            myTransform.eulerAngles = new Vector3(originRot.x, maxRotation, originRot.z);
        }
        else if (direction == 2)
        {
            myTransform.eulerAngles = new Vector3(originRot.x, minRotation, originRot.z);
        }

        while (fireTimerIsRunning)
        {
            // While the player is dead, nothing fires and the burst timer is not reset, but the
            // loop keeps polling.
            if (playerData.IsAlive())
            {
                if (Time.time - lastAttackTime > attackInterval)
                {
                    shotsCount = 0;
                    lastAttackTime = Time.time;
                }

                if (Time.time - lastShootTime > shootCooldown && shotsCount < shotsPerAttack)
                {
                    if (isRocket)
                    {
                        ShootRocket(cannon1.transform, playerData.movementLimit, playerData.heightLimit, playerData.originPos);
                        AudioController.Play("Missile Launch");
                    }
                    else
                    {
                        Shoot(cannon1.transform);
                        Shoot(cannon2.transform);
                        AudioController.Play("Shoot Boss");
                    }

                    // direction is passed by ref so RotateTurret can flip it at the range ends and
                    // the next shot continues the sweep the other way.
                    if (direction != 0)
                    {
                        RotateTurret(ref direction, minRotation, maxRotation);
                    }

                    shotsCount++;
                    lastShootTime = Time.time;
                }
            }

            yield return new CoroutineManager.WaitForSeconds(0.1f);
        }
    }

    void OnDisable()
    {
        fsmIsRunning = false;
        fireTimerIsRunning = false;
    }

    /// <summary>
    /// Water is matched by object name here. A splash is spawned only until terrain has been hit
    /// once, while each terrain contact spawns an explosion; both effects are destroyed after 2
    /// seconds.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        
        if (other.name == "Water" && !hitTerrain)
        {
            GameObject splashGO = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
            Destroy(splashGO,2);
        }

        if (other.gameObject.tag == "Terrain")
        {
            hitTerrain = true;
            GameObject explosionGO = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
            Destroy(explosionGO, 2);
        }
    }

    private bool hitTerrain = false;

    /// <summary>
    /// Steps yaw by 3 degrees per shot and flips direction at the limits. Example with limits 165
    /// and 195, direction 2 from 165: 168, 171, and so on up to 195. There y &gt;= max sets
    /// direction 1, and the turret turns back down to 165, where direction becomes 2 again.
    /// </summary>
    void RotateTurret(ref int direction, float minRotation, float maxRotation)
    {
        if (direction == 1)
        {
            transform.eulerAngles = new Vector3(originRot.x, transform.eulerAngles.y - 3f, originRot.z);
        }
        else if (direction == 2)
        {
            transform.eulerAngles = new Vector3(originRot.x, transform.eulerAngles.y + 3f, originRot.z);
        }

        if (transform.eulerAngles.y >= maxRotation)
        {
            direction = 1;
        }
        else if (transform.eulerAngles.y <= minRotation)
        {
            direction = 2;
        }
    }

    /// <summary>
    /// Spawns a bullet 0.4 units ahead of the muzzle, facing the cannon's way, carrying this
    /// turret's damage.
    /// </summary>
    void Shoot(Transform cannon)
    {
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.4f, cannon.rotation) as GameObject;
        Bullet bulletScript = bulletGameObject.GetComponent<Bullet>();
        bulletScript.damage = damage;
    }

    /// <summary>
    /// Skips the shot when the cannon is at a smaller z than the player's origin. Otherwise it
    /// turns the cannon toward a random point within ±rangeX and ±rangeY of the player origin on
    /// the player's z plane. It then spawns the rocket 0.5 units ahead with the cannon's roll
    /// dropped and sets damage on the Bullet found in its children.
    /// </summary>
    void ShootRocket(Transform cannon, float rangeX, float rangeY, Vector3 originPos)
    {
        if (cannon.position.z < originPos.z)
        {
            return;
        }
        cannon.transform.LookAt(new Vector3(originPos.x + Random.Range(-rangeX, rangeX), originPos.y + Random.Range(-rangeY, rangeY), originPos.z));
        GameObject bulletGameObject = Instantiate(bullet, cannon.position + cannon.forward * 0.5f, Quaternion.Euler(cannon.eulerAngles.x, cannon.eulerAngles.y, 0)) as GameObject;
        Bullet bulletScript = bulletGameObject.GetComponentInChildren<Bullet>();
        bulletScript.damage = damage;
    }

    /// <summary>
    /// States are registered for this type before the first AlterState, and the polling loop starts
    /// only after Intro is set.
    /// </summary>
    void StartFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(BossTurret));
        TFSM.Instance.RegisterState<ShootStraight>(typeof(BossTurret));
        TFSM.Instance.RegisterState<SpreadToLeft>(typeof(BossTurret));
        TFSM.Instance.RegisterState<SpreadToRight>(typeof(BossTurret));
        TFSM.Instance.RegisterState<Die>(typeof(BossTurret));
        TFSM.Instance.RegisterState<Idle>(typeof(BossTurret));

        AlterState(typeof(Intro));
        CoroutineManager.StartCoroutine(ExecuteFSM());
    }
    
    /// <summary>
    /// Hides the indicator and lets gravity take the turret. It throws the turret up and toward -z
    /// with an impulse at a point jittered by up to half a unit, so it tumbles. Smoke is parented
    /// to the turret's parent so it is not destroyed with the turret three seconds later.
    /// </summary>
    public class Die : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            if (me.indicator != null)
            {
                me.indicator.SetActive(false);
            }

            me.rigidbody.useGravity = true;
            me.rigidbody.AddForceAtPosition(new Vector3(0, 500, -500), new Vector3(me.transform.position.x + Random.value - 0.5f, me.transform.position.y, me.transform.position.z + Random.value - 0.5f), ForceMode.Impulse);
            GameObject smoke = (GameObject)Instantiate(me.smoke, me.transform.position, Quaternion.identity);
            smoke.transform.parent = me.transform.parent;
            Instantiate(me.explosion, me.transform.position, me.explosion.transform.rotation);
            AudioController.Play("explosion");
            Camera.main.GetComponent<CameraShake>().Shake(1, 1);
            me.DestroyThis(3);
            me.rewards.SpawnReward(me.gameObject, me.levelData);
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    /// <summary>
    /// Does no work on entry or per tick.
    /// </summary>
    public class Idle : TFSMState
    {
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }
    }

    /// <summary>
    /// While active, health is 1000, so hits only kill the turret if they total 1000; ExecutionDone
    /// shows the indicator and restores the saved health.
    /// </summary>
    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;

            me.tempHealth = me.health;
            me.health = 1000;
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            if (me.indicator != null)
            {
                me.indicator.SetActive(true);
            }
            me.health = me.tempHealth;
        }
    }

    /// <summary>
    /// Fires straight (direction 0) from the current facing.
    /// </summary>
    public class ShootStraight : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            // The handle is kept so ExecutionDone can destroy the coroutine as well as clear its
            // loop flag.
            me.fireTimerCoroutine = CoroutineManager.StartCoroutine(me.FireTimer(0));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            me.fireTimerIsRunning = false;
            CoroutineManager.DestroyCoroutine(me.fireTimerCoroutine);
        }
    }

    /// <summary>
    /// Uses direction 2: the sweep starts at the low yaw limit, turns yaw upward, then bounces
    /// between the limits.
    /// </summary>
    public class SpreadToLeft : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            me.fireTimerCoroutine = CoroutineManager.StartCoroutine(me.FireTimer(2));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            me.fireTimerIsRunning = false;
            CoroutineManager.DestroyCoroutine(me.fireTimerCoroutine);
        }
    }

    /// <summary>
    /// Uses direction 1: the sweep starts at the high yaw limit and turns downward first.
    /// </summary>
    public class SpreadToRight : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            me.fireTimerCoroutine = CoroutineManager.StartCoroutine(me.FireTimer(1));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            BossTurret me = (BossTurret)obj;
            me.fireTimerIsRunning = false;
            CoroutineManager.DestroyCoroutine(me.fireTimerCoroutine);
        }
    }
}
