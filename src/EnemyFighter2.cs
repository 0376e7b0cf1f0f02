/*
 * Drives one enemy helicopter through a timed state machine: Start registers Intro, Alive, Exit
 * and Die with the shared TFSM, enters Intro, and a coroutine ticks TFSM.Execute every 0.1
 * seconds. State changes come from iTween completion callbacks rather than from ExecuteStateLogic:
 * Intro flies in and then calls AlterState for Alive, Alive's move ends by switching to Exit, and
 * Exit's dive ends in DestroyThis. EnemyDies switches to Die from whatever state is current. Intro
 * and Exit park the real health in tempHealth and restore it in ExecutionDone, and Alive owns the
 * fire loop.
 */
using System.Collections;
using UnityEngine;

public class EnemyFighter2 : RegularEnemy, ITFSMClient
{
    #region States

    public class Alive : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter2 fighter = obj as EnemyFighter2;
            // FireTimer runs on CoroutineManager rather than on this component, so it only stops
            // when fireTimerIsRunning is cleared.
            CoroutineManager.StartCoroutine(fighter.FireTimer());

            var originZ = fighter.levelData.playerObject ? fighter.levelData.playerData.originPos.z : 0;
            // Moving by speed makes the duration depend on distance; on completion iTween sends
            // AlterState to this object with typeof(Exit).
            iTween.MoveTo(fighter.gameObject,
                iTween.Hash("z", originZ + 10, "speed", fighter.speed, "easetype", iTween.EaseType.linear,
                    "oncomplete", "AlterState", "oncompleteparams", typeof(Exit)));
            AudioController.Play("helicopter");
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter2 fighter = obj as EnemyFighter2;
            // Stopping the tween keeps its pending AlterState(Exit) callback from firing after the
            // state has been left, for example on death.
            iTween.Stop(fighter.gameObject);
            // FireTimer sees the cleared flag at its next 0.1-second wake-up and exits without
            // another volley.
            fighter.fireTimerIsRunning = false;
        }
    }

    /// <summary>
    /// Crash sequence: effects, a nose-down tumble under physics, a reward, then DestroyThis once
    /// the 4-second spin ends.
    /// </summary>
    public class Die : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter2 fighter = obj as EnemyFighter2;

            GameObject debris =
                Instantiate(fighter.debris, fighter.transform.position + fighter.transform.right * 0.5f,
                    fighter.debris.transform.rotation) as GameObject;
            Destroy(debris, 3f);
            Instantiate(fighter.explosion, fighter.transform.position, fighter.transform.rotation);

            AudioController.Play("explosion");

            Camera.main.GetComponent<CameraShake>().Shake(0.5f, 1f);

            fighter.transform.eulerAngles =
                new Vector3(20, fighter.transform.eulerAngles.y, fighter.transform.eulerAngles.z);
            fighter.GetComponent<Rigidbody>().useGravity = true;

            // RotateBy counts in whole turns: 0.1 on x and 1 on y is 36 degrees of pitch plus a
            // full 360-degree yaw over 4 seconds.
            iTween.RotateBy(fighter.gameObject,
                iTween.Hash("x", 0.1f, "y", 1f, "time", 4, "oncomplete", "DestroyThis"));

            fighter.GetComponent<Rigidbody>().isKinematic = false;

            fighter.rewards.SpawnReward(fighter.gameObject, fighter.levelData);
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            iTween.Stop((obj as EnemyFighter2).gameObject);
        }
    }

    public class Exit : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter2 fighter = obj as EnemyFighter2;
            // Real health waits in tempHealth while 1000 stands in for the dive; ExecutionDone
            // puts it back.
            fighter.tempHealth = fighter.health;
            fighter.health = 1000;

            AudioController.Play("Fly Intro");
            var originZ = fighter.levelData.playerObject ? fighter.levelData.playerData.originPos.z : 0;
            // Without a player object the limit falls back to 4, so the dive target is y = -5.
            var heightLimit = fighter.levelData.playerObject ? fighter.levelData.playerData.heightLimit : 4;
            iTween.MoveTo(fighter.gameObject,
                iTween.Hash("y", -heightLimit - 1, "z", originZ - 5, "time", 2,
                    "easeType", iTween.EaseType.linear, "oncomplete", "DestroyThis"));
            // SendMessage calls EnemyExit on this object's scripts as the dive begins, not when it
            // ends.
            fighter.SendMessage("EnemyExit");
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter2 fighter = obj as EnemyFighter2;
            fighter.health = fighter.tempHealth;
            iTween.Stop(fighter.gameObject);
        }
    }

    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter2 fighter = obj as EnemyFighter2;
            fighter.tempHealth = fighter.health;
            fighter.health = 1000;

            var originZ = fighter.levelData.playerObject ? fighter.levelData.playerData.originPos.z : 0;
            iTween.MoveTo(fighter.gameObject,
                iTween.Hash(
                    "z", originZ + 60, "time", 2,
                    "easetype", iTween.EaseType.linear, "oncomplete", "AlterState", "oncompleteparams",
                    typeof(Alive)));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Restores the parked health and stops the move, so its AlterState(Alive) callback
            // cannot run after a switch to Die.
            EnemyFighter2 fighter = obj as EnemyFighter2;
            fighter.health = fighter.tempHealth;
            iTween.Stop(fighter.gameObject);
        }
    }

    #endregion

    public GameObject cannon1;
    public GameObject cannon2;
    public GameObject cannon3;
    public GameObject debris;

    private TFSMState currentState;
    private bool fireTimerIsRunning;
    private bool fsmIsRunning;
    /// <summary>
    /// Set on the first terrain contact and never cleared; after that, water contact makes no
    /// splash.
    /// </summary>
    private bool hitTerrain;
    private TFSMState previousState;

    private float tempHealth;

    /// <summary>
    /// CurrentState and PreviousState are plain storage for ITFSMClient; this class never reads
    /// them itself.
    /// </summary>
    public TFSMState CurrentState
    {
        get => currentState;
        set => currentState = value;
    }

    public TFSMState PreviousState
    {
        get => previousState;
        set => previousState = value;
    }

    private void AlterState(System.Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

    /// <summary>
    /// Reached at the end of Exit's dive or Die's spin; destroying the object also runs OnDisable,
    /// which stops both loops.
    /// </summary>
    private void DestroyThis()
    {
        EnemyRemoved();
        Destroy(gameObject);
    }

    protected override void EnemyDies()
    {
        AlterState(typeof(Die));
        base.EnemyDies();
    }

    private IEnumerable ExecuteFSM()
    {
        fsmIsRunning = true;
        while (fsmIsRunning)
        {
            TFSM.Instance.Execute(this);
            yield return new CoroutineManager.WaitForSeconds(0.1f);
        }
    }

    private IEnumerable FireTimer()
    {
        fireTimerIsRunning = true;

        Transform myTransform = transform;
        Player playerData = levelData.playerData;
        Transform playerTransform = null;
        if (playerData)
        {
            playerTransform = playerData.transform;
        }

        // Backdating both timestamps by one interval keeps the first burst and first volley from
        // waiting a full interval.
        float lastAttackTime = Time.time - attackInterval;
        float lastShootTime = Time.time - shootCooldown;
        int shotsCount = 0;
        while (fireTimerIsRunning)
        {
            if (playerData && playerData.IsAlive())
            {
                float distance = Vector3.Distance(myTransform.position, playerTransform.position);

                // Fires only while the player is strictly between 10 and 40 units away.
                if (distance > 10 && distance < 40)
                {
                    // A new burst opens once a full attackInterval has passed since the last one
                    // opened; with shotsPerAttack 3 and attackInterval 2, that is at most three
                    // volleys, nine bullets, every 2 seconds.
                    if (Time.time - lastAttackTime > attackInterval)
                    {
                        shotsCount = 0;
                        lastAttackTime = Time.time;
                    }

                    // Volleys are more than shootCooldown apart and land on the loop's 0.1-second
                    // ticks.
                    if (Time.time - lastShootTime > shootCooldown && shotsCount < shotsPerAttack)
                    {
                        Shoot(cannon1.transform);
                        Shoot(cannon2.transform);
                        Shoot(cannon3.transform);
                        
                        AudioController.Play("enemy bullet", myTransform);
                        
                        shotsCount++;
                        lastShootTime = Time.time;
                    }
                }
            }

            yield return new CoroutineManager.WaitForSeconds(0.1f);
        }
    }

    private void OnDisable()
    {
        fsmIsRunning = false;
        fireTimerIsRunning = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Water" && !hitTerrain)
        {
            GameObject splashParticle = Instantiate(splash, transform.position, Quaternion.identity) as GameObject;
            Destroy(splashParticle, 2);
        }

        if (other.gameObject.tag == "Terrain")
        {
            hitTerrain = true;

            GameObject firstExplosion =
                Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
            GameObject secondExplosion =
                Instantiate(explosion, transform.position - new Vector3(0.1f, 0.1f, 0), Quaternion.identity) as
                    GameObject;
            GameObject thirdExplosion =
                Instantiate(explosion, transform.position + new Vector3(0.1f, 0.1f, 0), Quaternion.identity) as
                    GameObject;


            Destroy(firstExplosion, 2);
            Destroy(secondExplosion, 1.5f);
            Destroy(thirdExplosion, 1.8f);
        }
    }

    private void Shoot(Transform cannon)
    {
        // The bullet starts 0.5 units ahead along the cannon's forward with the cannon's rotation
        // and carries this enemy's damage; the optional muzzle flash uses the same point.
        GameObject bulletInstance =
            Instantiate(bullet, cannon.position + cannon.forward * 0.5f, cannon.rotation) as GameObject;
        bulletInstance.GetComponent<Bullet>().damage = damage;

        if (muzzle)
        {
            Instantiate(muzzle, cannon.position + cannon.forward * 0.5f, Quaternion.identity);
        }
    }

    protected override void Start()
    {
        base.Start();
        StartFSM();
    }

    private void StartFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(EnemyFighter2));
        TFSM.Instance.RegisterState<Alive>(typeof(EnemyFighter2));
        TFSM.Instance.RegisterState<Exit>(typeof(EnemyFighter2));
        TFSM.Instance.RegisterState<Die>(typeof(EnemyFighter2));
        AlterState(typeof(Intro));

        CoroutineManager.StartCoroutine(ExecuteFSM());
    }
}
