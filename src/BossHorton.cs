/*
 * Drives a turret-carrying boss through three TFSM states. Intro clones turrets onto the boss and
 * flies it into place. Alive orders the turrets to attack, sways the boss, and counts turret
 * deaths until it calls EnemyDies. Die plays explosions and sinks the boss, and a tween then calls
 * DestroyThis. The nested states reach this instance's shared counters, flags and times through
 * the obj parameter. AlterState is called directly or by name from iTween's oncomplete.
 */
using UnityEngine;
using System;

public class BossHorton : Airplane, ITFSMClient
{
    private Transform myTransform;
    private TFSMState currentState;
    public GameObject debris;
    public RewardSpawn rewards;

    private TFSMState previousState;

    /// <summary>
    /// Seconds between explosion bursts in Die; lastExplosion holds the time of the latest burst.
    /// </summary>
    private float explosionInterval = 0.3f;
    private float lastExplosion;
    /// <summary>
    /// Set once half the turrets are gone; Alive then doubles its sway and bob, and halfDestroyTime
    /// restarts the phase of the side-to-side term.
    /// </summary>
    private bool halfDestroyed = false;
    private float halfDestroyTime = 0;

    public int numberOfTurret;
    public Transform[] turretPositions;
    /// <summary>
    /// Count of BossPartDie messages traced to this boss, compared with numberOfTurret to find the
    /// half point and the death point.
    /// </summary>
    private int destroyedTurret = 0;
    public float sequenceDelay;

    [HideInInspector]
    public GameObject[] turrets;
    public GameObject turret;
    /// <summary>
    /// Order Alive sends to live turrets: 0 Idle, 1 ShootStraight, 2 SpreadToRight, 3 SpreadToLeft;
    /// any other value sends nothing.
    /// </summary>
    public int attackType = 0;

    #region ITFSMClient implementation
    public TFSMState CurrentState {
        get {
            return currentState;
        }
        set {
            currentState = value;
        }
    }

    public TFSMState PreviousState {
        get {
            return previousState;
        }
        set {
            previousState = value;
        }
    }
    #endregion

    /// <summary>
    /// Also reached by name from Intro's tween oncomplete, which passes typeof(Alive).
    /// </summary>
    void AlterState (Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

    /// <summary>
    /// Called by name when Die's six-second sinking tween completes.
    /// </summary>
    void DestroyThis ()
    {
        //inform others that the boss is removed
        Messenger.Broadcast<GameObject>("BossRemove",this.gameObject);
        Destroy(this.gameObject);
    }

    void EnemyDies()
    {
        AlterState(typeof(Die));
        //inform others that the boss has died
        Messenger.Broadcast<GameObject>("BossDie",this.gameObject);
    }

    void FixedUpdate()
    {
        // Runs the current state once per physics step; here Time.deltaTime in the movement code
        // equals the fixed step.
        TFSM.Instance.Execute(this);
    }

    void Start ()
    {
        this.myTransform = this.transform;
        // Allocated before StartFSM because Intro fills one slot per turret.
        this.turrets = new GameObject [this.numberOfTurret];
        this.destroyedTurret = 0;

        this.StartFSM();
    }

    void StartFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(BossHorton));
        TFSM.Instance.RegisterState<Alive>(typeof(BossHorton));
        TFSM.Instance.RegisterState<Die>(typeof(BossHorton));

        this.AlterState (typeof(Intro));
    }

    #region FSM State class

    public class Alive : TFSMState
    {
        public override void PrepareToExecute (ITFSMClient obj)
        {
            BossHorton bh = obj as BossHorton;

            Messenger.AddListener<GameObject> ("BossPartDie", this.OnBossPartDie);

            // Drops the boss to height 0, keeping its x and z.
            bh.transform.position = new Vector3(bh.myTransform.position.x,0,bh.myTransform.position.z);

            // A turret gets the order only if it still exists and is not in BossTurret.Die; a
            // destroyed GameObject tests false, so spent slots are skipped.
            for(int i=0;i< bh.numberOfTurret;i++)
            {

                switch(bh.attackType)
                {
                    case 0:
                    if(bh.turrets[i] && bh.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                        bh.turrets[i].SendMessage("AlterState",typeof(BossTurret.Idle));
                    break;
                    case 1:
                    if(bh.turrets[i] && bh.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                        bh.turrets[i].SendMessage("AlterState",typeof(BossTurret.ShootStraight));
                    break;
                    case 2:
                    if(bh.turrets[i] && bh.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                        bh.turrets[i].SendMessage("AlterState",typeof(BossTurret.SpreadToRight));
                    break;
                    case 3:
                    if(bh.turrets[i] && bh.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                        bh.turrets[i].SendMessage("AlterState",typeof(BossTurret.SpreadToLeft));
                    break;  
                }

            }

            Messenger.Broadcast<GameObject>("BossSpawn", bh.gameObject);
        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {
            BossHorton bh = obj as BossHorton;
            if (bh.halfDestroyed)
            {
                // x sway is sin(2u)·sin(u)·12 and y bob is sin(2t)·3 per second, u being time
                // since the half point; at u = π/4 the sway is 1·0.707·12 ≈ 8.5 units per second.
                bh.myTransform.Translate (new Vector3 (Mathf.Sin ((Time.time - bh.halfDestroyTime) * 2) * Mathf.Sin (Time.time - bh.halfDestroyTime) * 12 * Time.deltaTime, Mathf.Sin (Time.time * 2) * 3 * Time.deltaTime, 0));
            }
            else
            {
                // Same curves at half amplitude (6 and 1.5); halfDestroyTime is still 0 here, so u
                // is just Time.time.
                bh.myTransform.Translate (new Vector3 (Mathf.Sin ((Time.time - bh.halfDestroyTime) * 2) * Mathf.Sin (Time.time - bh.halfDestroyTime) * 6 * Time.deltaTime, Mathf.Sin (Time.time * 2) * 1.5f * Time.deltaTime, 0));
            }
            // forward is a unit vector and the sine stays within ±1, so each Euler angle wobbles
            // by at most one degree.
            bh.myTransform.eulerAngles = bh.myTransform.forward * Mathf.Sin (Time.time * 6);

            return null;
        }

        public override void ExecutionDone (ITFSMClient obj)
        {
            Messenger.RemoveListener<GameObject> ("BossPartDie", this.OnBossPartDie);
        }

        //inform appropriately after a turret is destroied
        void OnBossPartDie (GameObject bossPartObj)
        {
            // Intro parents turrets to the boss, so the part's parent names the boss that lost it;
            // parts under anything else are ignored.
            BossHorton bh = bossPartObj.transform.parent.GetComponent<BossHorton> ();
            if (bh == null)
                return;
            bh.destroyedTurret++;

            // Integer division sets the half point, 2 for both 4 and 5 turrets; the flag is set
            // only on the exact match.
            if (bh.destroyedTurret == bh.numberOfTurret/2)
            {
                bh.halfDestroyed = true; 
                bh.halfDestroyTime = Time.time;
            }

            if (bh.destroyedTurret == bh.numberOfTurret)
            {
                bh.EnemyDies();
            }
        }
    }

    public class Die : TFSMState
    {
        public override void PrepareToExecute (ITFSMClient obj)
        {
            BossHorton bh = obj as BossHorton;
            // Backdating by one interval lets the first burst fire on the next step instead of 0.3
            // s later.
            bh.lastExplosion = Time.time - bh.explosionInterval;

            // Debris appears five units to the boss's right with a fixed rotation and is removed
            // after four seconds.
            GameObject debrisObject = Instantiate(bh.debris, bh.transform.position + bh.transform.right * 5, Quaternion.Euler(new Vector3(270,180,0))) as GameObject;
            Destroy(debrisObject,4.0f); //destroy debris after 4 seconds

            Camera.main.GetComponent<CameraShake>().Shake(2,6);

            // The player's origin y and z anchor the sinking target; with no player object, 0 is
            // used for both.
            float playerCenterY;
            float playerCenterZ;

            //get the player's original po
            if (bh.levelData.playerObject)
            {
                playerCenterY = bh.levelData.playerData.originPos.y;

                playerCenterZ = bh.levelData.playerData.originPos.z;
            }
            else
            {
                playerCenterY = 0;

                playerCenterZ = 0;
            }

            // Tilt and sink run together for six seconds; the move ends 5 below the player's z and
            // 20 below its y, then calls DestroyThis.
            iTween.RotateTo(bh.gameObject,iTween.Hash("z",45,"x",-20,"time",6,"easetype",iTween.EaseType.linear));
            iTween.MoveTo(bh.gameObject,iTween.Hash("z",playerCenterZ - 5,"y",playerCenterY - 20,"time",6,"easetype",iTween.EaseType.linear,"oncomplete","DestroyThis"));

            //turn off the smoke from turret
            foreach(Transform child in bh.myTransform) {
                // Instantiated copies carry the "(Clone)" suffix; turning off emit stops new smoke
                // particles from this child.
                if(child.name == "Smoke(Clone)"){
                    child.GetComponent<ParticleEmitter>().emit = false;
                }
            }
            bh.rewards.SpawnReward(bh.gameObject,bh.levelData);
        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {

            BossHorton bh = obj as BossHorton;
            //add explosions
            if(Time.time - bh.lastExplosion > bh.explosionInterval)
            {
                foreach(Transform child in bh.myTransform) 
                {
                    if (child.name.StartsWith ("turret")) 
                    {
                        Instantiate (bh.explosion, child.position + new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f),UnityEngine.Random.Range(-1.0f, 1.0f),UnityEngine.Random.Range(-1.0f, 1.0f)), child.rotation);
                        bh.lastExplosion = Time.time;
                    }
                }
            }
            return null;
        }
    }

    public class Intro : TFSMState
    {
        public override void PrepareToExecute (ITFSMClient obj)
        {
            BossHorton bh = obj as BossHorton;

            // Each turret is named after its position in upper case and parented to the boss, so
            // it moves with it and OnBossPartDie can trace it back.
            for(int i=0;i< bh.numberOfTurret;i++)
            {
                Transform pos = bh.turretPositions[i];
                GameObject turr = Instantiate(bh.turret, pos.position, pos.rotation) as GameObject;
                turr.name = pos.name.ToUpper();
                turr.transform.parent = bh.transform;

                bh.turrets[i] = turr;
            }

            if(bh.numberOfTurret > bh.turretPositions.Length)
                Debug.LogError("Number of turrets is larger than the available positions");

            float playerCenterY;
            float playerCenterZ;

            //get the player's original pos
            if(bh.levelData.playerObject){
                playerCenterZ = bh.levelData.playerData.originPos.z;

                playerCenterY = bh.levelData.playerData.originPos.y;
            }
            else{
                playerCenterZ = 0;

                playerCenterY = 0;
            }

            // Flies at the inherited speed to 18 units past the player's z at the player's height;
            // on arrival iTween sends AlterState with typeof(Alive).
            iTween.MoveTo(bh.gameObject,iTween.Hash("z",playerCenterZ + 18,"y",playerCenterY,"speed",bh.speed,"easetype",iTween.EaseType.linear,"oncomplete","AlterState","oncompleteparams",typeof(Alive) ));

            //Shake camera to indicate that the enemy has come
            Camera.main.GetComponent<CameraShake>().Shake(2,7);

            //play heavy engine voice
            AudioController.Play("Horton Intro");
        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {  
            return null;
        }
    }
            
    #endregion
}
