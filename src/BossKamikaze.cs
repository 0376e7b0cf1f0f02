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

    private float frequency;
    private float rotateDelay;

    public GameObject splash;
    public GameObject smoke;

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
            other.GetComponent<Player>().UpdateHealth(-damage);
            this.UpdateHealth(-originHealth);
        }
        else if(other.gameObject.tag == "Water" && !hitTerrain)
        {   
            GameObject e = Instantiate(splash, this.transform.position, Quaternion.identity) as GameObject;
            Destroy(e,2);
        }
        else if(other.gameObject.tag == "Terrain")
        {   
            hitTerrain = true;
            GameObject e= Instantiate(explosion,this.transform.position,Quaternion.identity) as GameObject;
            GameObject e2= Instantiate(explosion,this.transform.position - new Vector3(0.1f,0.1f,0),Quaternion.identity) as GameObject;
            GameObject e3= Instantiate(explosion,this.transform.position + new Vector3(0.1f,0.1f,0),Quaternion.identity) as GameObject;
            Destroy(e,2);
            Destroy(e2,1.5f);
            Destroy(e3,1.8f);
        }
    } 

    protected override void Start ()
    {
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
            BossKamikaze e = obj as BossKamikaze;
            e.rotateDelay = UnityEngine.Random.Range(-1f,1f);
            e.frequency = UnityEngine.Random.Range(5f,50f);

            GameObject s = Instantiate(e.smoke,new Vector3(e.transform.position.x + UnityEngine.Random.Range(-1.4f,1.4f),e.transform.position.y,e.transform.position.z)
                    ,e.transform.rotation) as GameObject;
            s.transform.parent = e.transform;

            float playerCenterZ;

            //get the player's original pos
            if(e.levelData.playerObject)
                playerCenterZ = e.levelData.playerData.originPos.z;
            else
                playerCenterZ = 0;

           //After the itween animation is done, remove this enemy
            iTween.MoveTo(e.gameObject,iTween.Hash("z",playerCenterZ - 10,"speed",e.speed,"easetype",iTween.EaseType.linear,"oncomplete","DestroyThis"));

            //play plane sound
            AudioController.Play("Fly Intro Loud",e.transform);
        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {
            BossKamikaze e = obj as BossKamikaze;

            e.myTransform.eulerAngles = new Vector3 (0,180, Mathf.Sin((Time.time + e.rotateDelay) * 6) * e.frequency);
            return null;
        }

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
            BossKamikaze e = obj as BossKamikaze;
            GameObject d = Instantiate(e.debris, e.transform.position + e.transform.right * 0.5f, e.debris.transform.rotation) as GameObject;
            AudioController.Play("explosion");
            Destroy(d,3f); //destroy debris after 3 seconds

            Instantiate(e.explosion, e.transform.position, e.transform.rotation);

            Camera.main.GetComponent<CameraShake>().Shake(0.5f,1);

            e.transform.eulerAngles = new Vector3(20,e.transform.eulerAngles.y,e.transform.eulerAngles.z);
            e.GetComponent<Rigidbody>().useGravity = true;

            iTween.RotateBy(e.gameObject,iTween.Hash("z",2,"time",4,"oncomplete","DestroyThis"));
            e.GetComponent<Rigidbody>().isKinematic = false;

            e.rewards.SpawnReward(e.gameObject,e.levelData);

        }

        public override Type ExecuteStateLogic (ITFSMClient obj)
        {
            return null;
        }
    }
    #endregion
}
