/*
 * Runs a large turret-carrying ship through two TFSM states. Intro clones turrets onto the hull
 * and nudges the ship forward, and its tween's oncomplete calls AlterState to enter Alive. Alive
 * orders the turrets to attack and keeps the hull bobbing. Start sizes the turret array before
 * StartFSM so Intro can fill it, and FixedUpdate hands the ship to TFSM each physics step.
 */
using UnityEngine;
using System;

public class BossShip : Airplane, ITFSMClient 
{
	private Transform myTransform;
	private TFSMState currentState;
	public GameObject debris;
    public RewardSpawn rewards;
	
	private TFSMState previousState;
	
	private float explosionInterval = 0.3f;
	private float lastExplosion;
	private bool halfDestroyed = false;
	private float halfDestroyTime = 0;

	public int numberOfTurret;
	public Transform[] turretPositions;
	private int destroyedTurret = 0;
	public float sequenceDelay;

    [HideInInspector]
    public GameObject[] turrets;
    public GameObject turret;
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
	
	void AlterState (Type nextState)
	{
		TFSM.Instance.SetState(this, nextState);
	}

    void FixedUpdate()
    {
        TFSM.Instance.Execute(this);
    }
	
	void Start () 
	{
		this.myTransform = this.transform;
		// Sized before StartFSM because Intro fills one slot per turret.
		this.turrets = new GameObject [this.numberOfTurret];
		this.destroyedTurret = 0;
		this.StartFSM();
	}
	
	void StartFSM()
	{
		TFSM.Instance.RegisterState<Intro>(typeof(BossShip));
		TFSM.Instance.RegisterState<Alive>(typeof(BossShip));

		this.AlterState (typeof(Intro));
	}
	
	#region FSM State class
	
	public class Alive : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			BossShip bs = obj as BossShip;

			for(int i=0;i<bs.numberOfTurret;i++)
			{
				switch(bs.attackType)
				{
				    case 0:
				        // attackType picks the order: 0 Idle, 1 ShootStraight, 2 SpreadToRight, 3
				        // SpreadToLeft; turrets that are gone or already in BossTurret.Die are
				        // skipped.
				        if(bs.turrets[i] && bs.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                            bs.turrets[i].SendMessage("AlterState",typeof(BossTurret.Idle));
				    break;
                    case 1:
                    if(bs.turrets[i]){
                        // This branch also skips a turret object that has no BossTurret component.
                        BossTurret bt = bs.turrets[i].GetComponent<BossTurret>();
                        if(bt && bt.CurrentState.GetType() != typeof(BossTurret.Die))
                            bs.turrets[i].SendMessage("AlterState",typeof(BossTurret.ShootStraight)); 
                    }
                    break;
                    case 2:
                    if(bs.turrets[i] && bs.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                        bs.turrets[i].SendMessage("AlterState",typeof(BossTurret.SpreadToRight));
                    break;
                    case 3:
                    if(bs.turrets[i] && bs.turrets[i].GetComponent<BossTurret>().CurrentState.GetType() != typeof(BossTurret.Die))
                        bs.turrets[i].SendMessage("AlterState",typeof(BossTurret.SpreadToLeft));
                    break;
				}
			}

            Messenger.Broadcast<GameObject>("BossSpawn",bs.gameObject);
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{
			BossShip bs = obj as BossShip;
			if (bs.halfDestroyed)
			{
				// x sways as sin(2u)·sin(u)·5 per second, u being time since halfDestroyTime, and
				// y bobs by sin(2t)·0.5.
				bs.myTransform.Translate (new Vector3 (Mathf.Sin ((Time.time - bs.halfDestroyTime) * 2) * Mathf.Sin (Time.time - bs.halfDestroyTime) * 5 * Time.deltaTime, Mathf.Sin (Time.time * 2) * 0.5f * Time.deltaTime, 0));
			}
			else
			{
				// Only the vertical bob moves the hull, at most 0.5 units per second.
				bs.myTransform.Translate (new Vector3 (0,Mathf.Sin (Time.time * 2) * 0.5f * Time.deltaTime, 0));
			}
			// Each Euler angle is a forward component times sin(3t), so the tilt stays within one
			// degree.
			bs.myTransform.eulerAngles = bs.myTransform.forward * Mathf.Sin (Time.time * 3);
			
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
	}
	
	public class Intro : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			BossShip bs = obj as BossShip;

			// Bounded by both the count and the positions array, so surplus turrets are skipped
			// and only reported below.
			for(int i=0;i< bs.numberOfTurret && i < bs.turretPositions.Length;i++)
			{
				Transform pos = bs.turretPositions[i];
                GameObject turr = Instantiate(bs.turret, pos.position, pos.rotation) as GameObject;
				turr.name = pos.name.ToUpper();
				turr.transform.parent = bs.transform;

				bs.turrets[i] = turr;
			}

			if(bs.numberOfTurret > bs.turretPositions.Length)
				Debug.LogError("Number of turrets is larger than the available positions");

			// Moves half a unit along z over one second, then iTween sends AlterState with
			// typeof(Alive).
			iTween.MoveBy(bs.gameObject,iTween.Hash("z",0.5f,"time",1.0f,"easetype",iTween.EaseType.linear,"oncomplete","AlterState","oncompleteparams",typeof(Alive) ));

			//play big engine sound
			AudioController.Play("Bigship Intro");
		}
		
		public override Type ExecuteStateLogic (ITFSMClient obj)
		{	
			return null;
		}
	}
	
	#endregion
}
