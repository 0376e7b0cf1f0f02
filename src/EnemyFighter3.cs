/*
 * Runs one enemy fighter through a state machine of Intro, Alive and Die, registered with the
 * shared TFSM on Start and ticked every 0.1 seconds by a coroutine. Intro banks both ways while
 * diving to a random height, then calls AlterState for Alive; Alive fires a sweeping turret while
 * flying on to originZ + 70 and then sends EnemyExit, which removes the fighter with no separate
 * exit state. EnemyDies switches to Die, which rolls the wreck down and destroys it. Intro keeps
 * the real health in tempHealth and holds 1000 until it ends.
 */
using System.Collections;
using UnityEngine;

public class EnemyFighter3 : RegularEnemy, ITFSMClient
{
    #region States

    public class Alive : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter3 fighter = obj as EnemyFighter3;
            // The turret loop runs on CoroutineManager and stops only when ExecutionDone or
            // OnDisable clears fireTimerIsRunning.
            CoroutineManager.StartCoroutine(fighter.FireTimer());

            var originZ = fighter.levelData.playerObject ? fighter.levelData.playerData.originPos.z : 0;
            // Completion sends EnemyExit, not a state change, so the fighter leaves play straight
            // from Alive.
            iTween.MoveTo(fighter.gameObject,
                iTween.Hash("z", originZ + 70, "speed", fighter.speed, "easetype", iTween.EaseType.linear,
                    "oncomplete", "EnemyExit"));
            AudioController.Play("Fly Normal", fighter.transform);
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            EnemyFighter3 fighter = obj as EnemyFighter3;
            // Stopping the tween keeps its EnemyExit callback from removing a fighter that has
            // already switched to Die.
            iTween.Stop(fighter.gameObject);

            fighter.fireTimerIsRunning = false;
        }
    }

    public class Die : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter3 fighter = obj as EnemyFighter3;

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

            // RotateBy counts in whole turns, so z = 2 is two full 360-degree rolls over 4 seconds
            // before DestroyThis.
            iTween.RotateBy(fighter.gameObject,
                iTween.Hash("z", 2, "time", 4, "oncomplete", "DestroyThis"));
            fighter.GetComponent<Rigidbody>().isKinematic = false;

            fighter.rewards.SpawnReward(fighter.gameObject, fighter.levelData);
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            iTween.Stop((obj as EnemyFighter3).gameObject);
        }
    }

    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            EnemyFighter3 fighter = obj as EnemyFighter3;
            fighter.tempHealth = fighter.health;
            fighter.health = 1000;

            AudioController.Play("Fly Intro");
            // A random height between minus and plus the player's height limit; 0 with no player
            // object.
            var targetY = fighter.levelData.playerObject
                ? Random.Range(-fighter.levelData.playerData.heightLimit, fighter.levelData.playerData.heightLimit)
                : 0;
            var originZ = fighter.levelData.playerObject ? fighter.levelData.playerData.originPos.z : 0;
            // The roll tweens are chained by delay: 0 to 0.5 s toward 15 degrees, 0.5 to 1.5 s
            // toward -15, 1.5 to 2 s back to 0, finishing with the 2-second move.
            iTween.RotateTo(fighter.gameObject,
                iTween.Hash("z", 15, "time", 0.5, "easetype", iTween.EaseType.easeInOutQuad));
            iTween.RotateTo(fighter.gameObject,
                iTween.Hash("z", -15, "time", 1, "delay", 0.5, "easetype", iTween.EaseType.easeInOutQuad));
            iTween.RotateTo(fighter.gameObject,
                iTween.Hash("z", 0, "time", 0.5, "delay", 1.5, "easetype", iTween.EaseType.easeInOutQuad));
            // Ease-in makes the fighter accelerate toward its target; completion passes
            // typeof(Alive) to AlterState.
            iTween.MoveTo(fighter.gameObject,
                iTween.Hash(
                    "z", originZ + 5, "y", targetY, "time", 2,
                    "easetype", iTween.EaseType.easeInQuad, "oncomplete", "AlterState", "oncompleteparams",
                    typeof(Alive)));
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            // Restores the parked health and stops the move and roll tweens, so a fighter killed
            // mid-intro is not switched to Alive afterwards.
            EnemyFighter3 fighter = obj as EnemyFighter3;
            fighter.health = fighter.tempHealth;
            iTween.Stop(fighter.gameObject);
        }
    }

    #endregion

    public GameObject cannon;
    public GameObject debris;

    private TFSMState currentState;
    private bool fireTimerIsRunning;
    private bool fsmIsRunning;
    private bool hitTerrain;
    private TFSMState previousState;

    private float tempHealth;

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
    /// Reached at the end of Die's roll or from EnemyExit; destroying the object also runs
    /// OnDisable, which ends both loops.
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

    /// <summary>
    /// Alive's tween sends this on completion; the base class handles the exit first, then the
    /// fighter removes itself.
    /// </summary>
    protected override void EnemyExit()
    {
        base.EnemyExit();
        DestroyThis();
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

        // The sweep spans 25 degrees either side of the turret's current world yaw and can cross 0
        // or 360: a yaw of 10 gives -15 to 35, which RotateTurret allows for when reading the
        // angle back.
        float minRotation = cannon.transform.eulerAngles.y - 25;
        float maxRotation = cannon.transform.eulerAngles.y + 25;
        int direction = 1;
        // A coin flip picks the starting edge: from min it sweeps upward (direction 2), from max
        // downward (direction 1).
        if (Random.value > 0.5f)
        {
            cannon.transform.eulerAngles = new Vector3(0, minRotation, 0);
            direction = 2;
        }
        else
        {
            cannon.transform.eulerAngles = new Vector3(0, maxRotation, 0);
            direction = 1;
        }

        float lastAttackTime = Time.time - attackInterval;
        float lastShootTime = Time.time - shootCooldown;
        int shotsCount = 0;
        while (fireTimerIsRunning)
        {
            if (playerData && playerData.IsAlive())
            {
                float distance = Vector3.Distance(myTransform.position, playerTransform.position);

                if (distance < 45f)
                {
                    if (Time.time - lastAttackTime > attackInterval)
                    {
                        shotsCount = 0;
                        lastAttackTime = Time.time;
                    }

                    if (Time.time - lastShootTime > shootCooldown &&
                        shotsCount < shotsPerAttack)
                    {
                        Shoot(cannon.transform);
                        // Each shot steps the turret 5 degrees, so one edge-to-edge pass of 50
                        // degrees takes 10 shots.
                        RotateTurret(ref direction, minRotation, maxRotation);
                        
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

    /// <summary>
    /// Steps the yaw 5 degrees and flips direction at the edges: direction 1 turns down toward min,
    /// any other value up toward max. With min 65 and max 115, a turret moving up from 110 reaches
    /// 115, direction becomes 1, and the next shot turns it back to 110.
    /// </summary>
    private void RotateTurret(ref int direction, float minRotation, float maxRotation)
    {
        if (direction == 1)
        {
            cannon.transform.eulerAngles = new Vector3(0, cannon.transform.eulerAngles.y - 5, 0);
        }
        else
        {
            cannon.transform.eulerAngles = new Vector3(0, cannon.transform.eulerAngles.y + 5, 0);
        }

        // Read back within 0-360, the yaw is taken as the angle nearest the middle of the sweep.
        float middle = (minRotation + maxRotation) / 2;
        // Example: min -20 and max 30 give a middle of 5; a stored 350 gives DeltaAngle(5, 350) =
        // -15, so yaw is -10, inside the sweep, instead of 350, which the edge tests would read as
        // past max.
        float yaw = middle + Mathf.DeltaAngle(middle, cannon.transform.eulerAngles.y);
        if (yaw >= maxRotation)
        {
            direction = 1;
        }
        else if (yaw <= minRotation)
        {
            direction = 2;
        }
    }

    /// <summary>
    /// The bullet spawns 0.4 units ahead of the turret and the muzzle flash 0.15 ahead; this
    /// parameter hides the cannon field.
    /// </summary>
    private void Shoot(Transform cannon)
    {
        GameObject bulletInstance =
            Instantiate(bullet, cannon.position + cannon.forward * 0.4f, cannon.rotation) as GameObject;
        bulletInstance.GetComponent<Bullet>().damage = damage;
        if (muzzle)
        {
            Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
        }
    }

    protected override void Start()
    {
        base.Start();
        StartFSM();
    }

    private void StartFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(EnemyFighter3));
        TFSM.Instance.RegisterState<Alive>(typeof(EnemyFighter3));
        TFSM.Instance.RegisterState<Die>(typeof(EnemyFighter3));
        AlterState(typeof(Intro));

        CoroutineManager.StartCoroutine(ExecuteFSM());
    }
}
