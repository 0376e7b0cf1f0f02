/*
 * Runs a zeppelin enemy as a two-state machine on the shared TFSM. In Alive it flies 75 units
 * along its forward x while FireTimer aims both cannons at the player and fires bursts. In Die it
 * drops under gravity, spawns explosions, rewards and burning bursts, then destroys itself.
 * StartFSM registers both states, enters Alive and starts ExecuteFSM, which has TFSM run this
 * client every 0.1 seconds. The two coroutines loop until their flags are cleared, either by
 * leaving Alive or by OnDisable.
 */
using UnityEngine;
using System.Collections;

public class EnemyZeppelin : RegularEnemy,ITFSMClient {
	private Vector3 maximumDistance;
	private Transform myTransform;
	private bool hitTerrain;
	private TFSMState previousState;
	private TFSMState currentState;
	/// <summary>
	/// Loop flag for FireTimer, cleared by Alive.ExecutionDone and by OnDisable so the firing loop
	/// ends on its next 0.1 second tick.
	/// </summary>
	private bool fireTimerIsRunning;
	private bool fsmIsRunning;
	public GameObject burningEffect;
	public GameObject cannon2;
	public GameObject cannon1;

	public class Alive : TFSMState{
		public override void PrepareToExecute (ITFSMClient obj){
			EnemyZeppelin theZeppelin = obj as EnemyZeppelin;
			// Only x is targeted: the current x plus 75 times the forward vector's x part, at
			// constant speed. When the tween completes it sends EnemyExit, which broadcasts the
			// exit and destroys the zeppelin.
			iTween.MoveTo(theZeppelin.gameObject,iTween.Hash("x",(theZeppelin.myTransform.position.x + theZeppelin.myTransform.forward.x * 75),
			                                                 "speed",theZeppelin.speed,"easetype",iTween.EaseType.linear,"oncomplete","EnemyExit"));
			AudioController.Play("helicopter");
			CoroutineManager.StartCoroutine(theZeppelin.FireTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj){
			EnemyZeppelin theZeppelin = obj as EnemyZeppelin;
			// Once the tween is stopped, its oncomplete EnemyExit no longer fires after the
			// zeppelin leaves Alive. Clearing the flag ends FireTimer.
			iTween.Stop(theZeppelin.gameObject);
			theZeppelin.fireTimerIsRunning = false;
		}
	}

	public class Die : TFSMState{
		public override void PrepareToExecute (ITFSMClient obj){
			EnemyZeppelin theZeppelin = obj as EnemyZeppelin;
			//Hide propeller
			foreach(Transform child in theZeppelin.transform){
				if (child.name == "propeller"){
					child.GetComponent<MeshRenderer>().enabled = false;
				}
			}
			//Create explosion
			Instantiate(theZeppelin.explosion,theZeppelin.transform.position,theZeppelin.transform.rotation);
			AudioController.Play("explosion");			
			//Shake camera
			Camera.main.GetComponent<CameraShake>().Shake(0.5f,2);			
			//Enable gravity
			theZeppelin.GetComponent<Rigidbody>().useGravity = true;
			// With isKinematic off and gravity on, physics takes over the body and it falls.
			theZeppelin.GetComponent<Rigidbody>().isKinematic = false;			
			//Burning Effect
			CoroutineManager.StartCoroutine(theZeppelin.BurningEffect());			
			theZeppelin.rewards.SpawnReward(theZeppelin.gameObject,theZeppelin.levelData);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			return null;
		}
	}

	public TFSMState CurrentState{
		get{
			return currentState;
		}
		set{
			currentState = value;
		}
	}
	
	public TFSMState PreviousState{
		get{
			return previousState;
		}
		set{
			previousState = value;
		}
	}

	void AlterState(System.Type nextState)
	{
		TFSM.Instance.SetState (this, nextState);
	}

	IEnumerable BurningEffect(){
		bool exploding = true;
		int explosionCount = 0;
		while(exploding){
			// Each burst lands at a random offset from the hull: x in [-2, 1], y and z in [-1, 1],
			// since Random.value lies in [0, 1].
			Instantiate(burningEffect,transform.position + new Vector3(Random.value * 3 - 2,Random.value * 2 - 1,Random.value * 2 - 1),burningEffect.transform.rotation);
			explosionCount++;
			yield return new CoroutineManager.WaitForSeconds(0.7f);
			// The count is checked after the wait, so four bursts spawn 0.7 seconds apart and the
			// object is removed about 2.8 seconds after the first.
			if(explosionCount >= 4){
				exploding = false;			
			}			
		}
		DestroyThis();
	}

	void DestroyThis(){
		this.EnemyRemoved();
		Destroy(this.gameObject);
	}

	protected override void EnemyDies (){
		AlterState(typeof(Die));
		base.EnemyDies();
	}

	protected override void EnemyExit(){
		base.EnemyExit();
		DestroyThis();
	}
	
	IEnumerable ExecuteFSM(){
		fsmIsRunning = true;
		while(fsmIsRunning){
			TFSM.Instance.Execute(this);
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}

	IEnumerable FireTimer(){
		fireTimerIsRunning = true;
		Player player = this.levelData.playerData;
		Transform playerTransform = null;
		if(player){
			playerTransform = player.transform;
		}
		Transform cannon1Transform = cannon1.transform;
		Transform cannon2Transform = cannon2.transform;
		// The firing window on x is the player's origin plus or minus its movement limit. For
		// example, origin 0 and limit 5 give -5 to 5; outside that range the cannons still aim but
		// never fire.
		float minimumX = player.originPos.x - player.movementLimit;
		float maximumX = player.originPos.x + player.movementLimit;
		// Both timestamps are backdated by one full period, so startup does not wait out a
		// cooldown before the first burst.
		float lastAttackTime = Time.time - attackInterval;
		float lastShootTime = Time.time - shootCooldown;
		int shotsCount = 0;
		while(fireTimerIsRunning){
			if(player.IsAlive()){
				// The cannon further right aims 0.4 units right of the player and the other aims
				// 0.4 left, so the two shots bracket the player instead of crossing.
				if(cannon1Transform.position.x > cannon2Transform.position.x){
					cannon1Transform.LookAt(playerTransform.position + new Vector3(0.4f,0,0));
					cannon2Transform.LookAt(playerTransform.position + new Vector3(-0.4f,0,0));
				}else{
					cannon1Transform.LookAt(playerTransform.position + new Vector3(-0.4f,0,0));
					cannon2Transform.LookAt(playerTransform.position + new Vector3(0.4f,0,0));
				}
				if(myTransform.position.x >= minimumX){
					if(myTransform.position.x <= maximumX){
						if(Time.time - lastAttackTime > attackInterval){
							shotsCount = 0;
			   				lastAttackTime = Time.time;
			  			}
			  			// Within a burst, volleys need more than shootCooldown between them and
			  			// stop at shotsPerAttack. For example, interval 3, cooldown 0.5 and 3
			  			// shots give three volleys about 0.6 seconds apart on the 0.1 second
			  			// ticks, then a pause until 3 seconds after the burst began.
			  			if(Time.time - lastShootTime > shootCooldown && shotsCount < shotsPerAttack){
			  	  			Shoot(cannon1Transform);
			  	  			Shoot(cannon2Transform);
							AudioController.Play("enemy bullet",myTransform);
			   				shotsCount++;
			   				lastShootTime = Time.time;
			  			}
					}
				}
			}			
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}
	
	void OnDisable(){
		fireTimerIsRunning = false;
		fsmIsRunning = false;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Water" && !hitTerrain){
			GameObject splashInstance = Instantiate(splash,transform.position,Quaternion.identity) as GameObject;
			Destroy(splashInstance,2.0f);
		}
		if(other.gameObject.tag == "Terrain"){
			hitTerrain = true;
			GameObject explosionInstance = Instantiate(this.explosion,transform.position - new Vector3(0.1f,0.1f,0),Quaternion.identity) as GameObject;
			GameObject explosionInstance2 = Instantiate(this.explosion,transform.position + new Vector3(0.1f,0.1f,0),Quaternion.identity) as GameObject;
			Destroy(explosionInstance,2.0f);
			Destroy(explosionInstance2,1.8f);
		}
	}

	void Shoot(Transform cannon){
		GameObject bulletInstance = Instantiate(bullet, cannon.position, cannon.rotation) as GameObject;
		bulletInstance.GetComponent<Bullet>().damage = this.damage;
		if(muzzle != null){
			Instantiate(muzzle,cannon.position + cannon.forward * 0.3f,Quaternion.identity);
		}
	}

	protected override void Start() {
		base.Start();
		// Cached before StartFSM because Alive.PrepareToExecute and FireTimer both read
		// myTransform.
		myTransform = this.transform;
		StartFSM();
	}

	void StartFSM(){
  		TFSM.Instance.RegisterState<Alive>(typeof(EnemyZeppelin));
  		TFSM.Instance.RegisterState<Die>(typeof(EnemyZeppelin));
  		AlterState(typeof(Alive));
		CoroutineManager.StartCoroutine(ExecuteFSM());
  	}	
}
