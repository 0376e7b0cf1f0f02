/*
 * Runs a plane enemy that flies past the player with a rocking roll and then either leaves or
 * dies. Start runs the base Enemy setup, registers Alive and Die with TFSM and enters Alive, and
 * FixedUpdate lets TFSM run the current state each physics step. Alive's flight tween and Die's
 * spin tween both end by calling DestroyThis. OnTriggerEnter handles contact with the player,
 * water and terrain.
 */
using UnityEngine;
using System;

public class BossKamikaze : Enemy, ITFSMClient
{
    private TFSMState currentState;
    public RewardSpawn rewards;
    public GameObject debris;

    [HideInInspector]
    public Transform myTransform;
    private TFSMState previousState;

    /// <summary>
    /// Roll amplitude in degrees, picked in Alive between 5 and 50.
    /// </summary>
    private float frequency;
    /// <summary>
    /// Phase offset in seconds between -1 and 1, so planes spawned together rock out of step.
    /// </summary>
    private float rotateDelay;

    public GameObject splash;
    public GameObject smoke;

    /// <summary>
    /// Set on the first terrain hit; later water contact no longer spawns a splash.
    /// </summary>
    private bool hitTerrain;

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

    void AlterState (Type nextState)
    {
        TFSM.Instance.SetState(this, nextState);
    }

    void DestroyThis ()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The switch to Die comes first, then the BossPartDie message that BossHorton's Alive state
    /// listens for.
    /// </summary>
    protected override void EnemyDies()
    {
        AlterState(typeof(Die));

        //inform others that the boss part has died
        Messenger.Broadcast<GameObject>("BossPartDie",this.gameObject);
    }

    void FixedUpdate()
    {
        TFSM.Instance.Execute(this);
    }

    void OnTriggerEnter(Collider other) 
    {
        //if the enemy hits the player
        if (other.tag == "Player") {
            // Deals this enemy's damage to the player and subtracts its own full starting health
            // from itself.
            other.GetComponent<Player>().UpdateHealth(-damage);
            this.UpdateHealth(-originHealth);
        }
        else if(other.gameObject.tag == "Water" && !hitTerrain)
        {   
            GameObject splashInstance = Instantiate(splash, this.transform.position, Quaternion.identity) as GameObject;
            Destroy(splashInstance,2);
        }
        else if(other.gameObject.tag == "Terrain")
        {   
            hitTerrain = true;
            // The two extra explosions sit 0.1 either way in x and y, and the three are removed at
            // staggered times of 2, 1.5 and 1.8 seconds.
            GameObject explosionInstance= Instantiate(explosion,this.transform.position,Quaternion.identity) as GameObject;
            GameObject explosionInstance2= Instantiate(explosion,this.transform.position - new Vector3(0.1f,0.1f,0),Quaternion.identity) as GameObject;
            GameObject explosionInstance3= Instantiate(explosion,this.transform.position + new Vector3(0.1f,0.1f,0),Quaternion.identity) as GameObject;
            Destroy(explosionInstance,2);
            Destroy(explosionInstance2,1.5f);
            Destroy(explosionInstance3,1.8f);
        }
    } 

    protected override void Start ()
    {
        // Base setup runs before the transform is cached and the state machine starts.
        base.Start();

        this.myTransform = transform;

        this.StartFSM();
    }

    void StartFSM()
    {
        TFSM.Instance.RegisterState<Alive>(typeof(BossKamikaze));
        TFSM.Instance.RegisterState<Die>(typeof(BossKamikaze));

        this.AlterState (typeof(Alive));
    }

    #region FSM State class

    public class Alive : TFSMState
    {
        public override void PrepareToExecute (ITFSMClient obj)
        {
            BossKamikaze kamikaze = obj as BossKamikaze;
            kamikaze.rotateDelay = UnityEngine.Random.Range(-1f,1f);
            kamikaze.frequency = UnityEngine.Random.Range(5f,50f);

            // Smoke is placed up to 1.4 units to either side and parented so it travels with the
            // plane.
            GameObject smoke = Instantiate(kamikaze.smoke,new Vector3(kamikaze.transform.position.x + UnityEngine.Random.Range(-1.4f,1.4f),kamikaze.transform.position.y,kamikaze.transform.position.z)
                    ,kamikaze.transform.rotation) as GameObject;
            smoke.transform.parent = kamikaze.transform;

            // The flight ends 10 units behind the player's origin z, or at -10 with no player, at
            // this enemy's speed.
            float playerCenterZ;

            //get the player's original pos
            if(kamikaze.levelData.playerObject)
                playerCenterZ = kamikaze.levelData.playerData.originPos.z;
            else
                playerCenterZ = 0;

           //After the itween animation is done, remove this enemy
            iTween.MoveTo(kamikaze.gameObject,iTween.Hash("z",playerCenterZ - 10,"speed",kamikaze.speed,"easetype",iTween.EaseType.linear,"oncomplete","DestroyThis"));

            //play plane sound
            AudioController.Play("Fly Intro Loud",kamikaze.transform);
        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {
            BossKamikaze kamikaze = obj as BossKamikaze;

            // Yaw stays at 180 while roll swings as sin(6(t + rotateDelay))·frequency; with
            // frequency 20 the roll stays between -20 and 20 degrees.
            kamikaze.myTransform.eulerAngles = new Vector3 (0,180, Mathf.Sin((Time.time + kamikaze.rotateDelay) * 6) * kamikaze.frequency);
            return null;
        }

        /// <summary>
        /// Stopping the flight tween keeps its DestroyThis oncomplete from firing while Die runs
        /// its own tween.
        /// </summary>
        public override void ExecutionDone (ITFSMClient obj)
        {
            //make sure to stop this animation
            iTween.Stop((obj as BossKamikaze).gameObject);
        }
    }

    public class Die : TFSMState
    {
        public override void PrepareToExecute (ITFSMClient obj)
        {
            BossKamikaze kamikaze = obj as BossKamikaze;
            // Debris is offset half a unit to the right, uses the prefab's rotation and is removed
            // after three seconds.
            GameObject debrisObject = Instantiate(kamikaze.debris, kamikaze.transform.position + kamikaze.transform.right * 0.5f, kamikaze.debris.transform.rotation) as GameObject;
            AudioController.Play("explosion");
            Destroy(debrisObject,3f); //destroy debris after 3 seconds

            Instantiate(kamikaze.explosion, kamikaze.transform.position, kamikaze.transform.rotation);

            Camera.main.GetComponent<CameraShake>().Shake(0.5f,1);

            // Pitches the nose to 20 degrees, keeping yaw and roll.
            kamikaze.transform.eulerAngles = new Vector3(20,kamikaze.transform.eulerAngles.y,kamikaze.transform.eulerAngles.z);
            // Gravity on and kinematic off hand the plane to physics so it falls.
            kamikaze.GetComponent<Rigidbody>().useGravity = true;

            // iTween's RotateBy counts in full turns, so this spins the plane twice about z over
            // four seconds and then calls DestroyThis.
            iTween.RotateBy(kamikaze.gameObject,iTween.Hash("z",2,"time",4,"oncomplete","DestroyThis"));
            kamikaze.GetComponent<Rigidbody>().isKinematic = false;

            kamikaze.rewards.SpawnReward(kamikaze.gameObject,kamikaze.levelData);

        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {
            return null;
        }
    }
    #endregion
}
