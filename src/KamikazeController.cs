/*
 * Drives a boss made of waves of kamikaze planes through a three-state machine run by TFSM on each
 * physics step. Idle waits waveDelay between waves and picks a formation for each one. SpawnPlane
 * places that formation one layer at a time, spawnInterval apart, then goes back to Idle. Once
 * maxWave waves have been sent, DestroyController broadcasts "BossDie", waits 3.5 seconds, spawns
 * rewards, broadcasts "BossRemove" and destroys the controller object. The nested states keep no
 * per-boss data and read and write the controller's private fields instead.
 */
using UnityEngine;

public class KamikazeController : MonoBehaviour, ITFSMClient {

	/// <summary>
	/// Number of the next wave, starting at 1. It goes past maxWave only when every wave has been
	/// sent.
	/// </summary>
	private int curWave;
	private TFSMState currentState;
	private LevelInfo levelData;
	/// <summary>
	/// Time the last wave started; Idle measures waveDelay from it.
	/// </summary>
	private float lastWave;
	private TFSMState previousState;
	/// <summary>
	/// Layers spawned so far in the current wave, compared against maxLayer to end the wave.
	/// </summary>
	private int layerCount;
	private float startDestroyTick;
	private float lastSpawn;
	private int maxLayer;
	
	public int maxWave;
	public float spawnInterval;
	private int formationId;
	public float waveDelay;
	public GameObject kamikazePlane;
	public RewardSpawn rewards;
	/// <summary>
	/// 0 picks any formation at random, 1 picks 1 or 2 at random, and any other value is used
	/// directly as the formation id.
	/// </summary>
	public int overrideFormation;

	public TFSMState CurrentState {
		get { return this.currentState; }
		set { this.currentState = value;}
	}

	public TFSMState PreviousState {
		get { return this.previousState; }
		set { this.previousState = value; }
	}

	private void AlterState(System.Type nextState) 
	{
		TFSM.Instance.SetState(this, nextState);
	}
	
	private void Awake () {
		// levelData must be ready before Start, because SpawnPlane reads the player data from it.
		levelData = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>();
	}
	
	private void FixedUpdate () {
		TFSM.Instance.Execute(this);
	}
	
	private void Start () {
		curWave = 1;
		// Setting lastWave back by waveDelay makes the first Idle check after start already due,
		// so the first wave comes without a wait.
		lastWave = Time.time - waveDelay;
		formationId = 0;
		StartFSM();
	}

	private void StartFSM ()
	{
		// All three states are registered before the first AlterState, so the switch to Idle can
		// find its state.
		TFSM.Instance.RegisterState<Idle>(typeof(KamikazeController));
		TFSM.Instance.RegisterState<SpawnPlane>(typeof(KamikazeController));
		TFSM.Instance.RegisterState<DestroyController>(typeof(KamikazeController));
		
		// "BossSpawn" is broadcast once per controller, before the state machine begins.
		Messenger.Broadcast("BossSpawn", gameObject);
		AlterState(typeof(Idle));
	}

	/// <summary>
	/// The final state. Entering it records the time and broadcasts "BossDie". ExecutionDone gives
	/// the rewards, broadcasts "BossRemove" and destroys the controller's GameObject.
	/// </summary>
	public class DestroyController : TFSMState 
	{
		static private float finishDelay = 3.5f;
		
		public override void PrepareToExecute(ITFSMClient obj) {
			KamikazeController controller = obj as KamikazeController;
			controller.startDestroyTick = Time.time;
			
			Messenger.Broadcast("BossDie", controller.gameObject);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			KamikazeController controller = obj as KamikazeController;

			// Returns null until 3.5 seconds have passed since entry; after that it returns Idle
			// as the next state.
			if(Time.time > controller.startDestroyTick + finishDelay)
			{
				return typeof(Idle);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			KamikazeController controller = obj as KamikazeController;
			controller.rewards.SpawnReward(controller.gameObject, controller.levelData);
			
			Messenger.Broadcast("BossRemove", controller.gameObject);
			Destroy(controller.gameObject);
		}
	}

	public class Idle : TFSMState 
	{
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			KamikazeController controller = obj as KamikazeController;
			
			// Example with maxWave 3: waves are sent while curWave is 1, 2 and 3, which moves it
			// to 4. The next check sees 4 > 3 and moves to DestroyController.
			if(controller.curWave > controller.maxWave)
			{
				return typeof(DestroyController);
			}
			else if (Time.time > controller.lastWave + controller.waveDelay)
			{
				controller.curWave++;
				if(controller.overrideFormation == 0){
					// Random.Range with int arguments excludes the upper bound, so this gives 0–4
					// and the call below gives 1 or 2.
					controller.formationId = Random.Range(0, 5);
				}
				else if(controller.overrideFormation==1){
					controller.formationId = Random.Range(1,3);
				}
				else{
					// A value of 5 or more, or a negative value, reaches the default branches in
					// SpawnPlane, which only log an error.
					controller.formationId = controller.overrideFormation;
				}
				controller.lastWave = Time.time;
				return typeof(SpawnPlane);
			}
			
			return null;
		}
	}

	public class SpawnPlane : TFSMState 
	{
		/// <summary>
		/// This value is static, so every controller shares it. It keeps the movement limit of the
		/// most recent living player and falls back to 9 only before any player has been read.
		/// </summary>
		static private float movementLimit = 9f;
		
		public override void PrepareToExecute (ITFSMClient obj)
		{
			KamikazeController controller = (KamikazeController)obj;
			controller.layerCount = 0;
			// Setting lastSpawn back by one interval lets the first layer spawn on the first tick
			// of the wave.
			controller.lastSpawn = Time.time - controller.spawnInterval;
			
			Player playerData = controller.levelData.playerData;
			
			if(playerData.IsAlive()){
				movementLimit = playerData.movementLimit;
			}

			// Layer counts per formation: flank left 3, flank right 3, wedge 4, square 2, random
			// 8.
			switch(controller.formationId)
			{
				case 0: {controller.maxLayer = 3; break;}
				case 1: {controller.maxLayer = 3; break;}
				case 2: {controller.maxLayer = 4; break;}
				case 3: {controller.maxLayer = 2; break;}
				case 4: {controller.maxLayer = 8; break;}
				default: {Debug.LogError("No such formation Id"); break;}
			}
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			KamikazeController controller = (KamikazeController)obj;
			if(controller.layerCount >= controller.maxLayer)
			{
				return typeof(Idle);
			}
			else
			{
				// The height is drawn from the player's origin y plus or minus heightLimit, and
				// each formation adds it to the controller's own y. One value is drawn per tick,
				// so every plane in a layer shares it.
				float randomHeight = Random.Range(controller.levelData.playerData.originPos.y - controller.levelData.playerData.heightLimit, controller.levelData.playerData.originPos.y + controller.levelData.playerData.heightLimit);
				// Layers come at most once per spawnInterval, because Spawn moves lastSpawn
				// forward each time.
				if(Time.time > controller.lastSpawn + controller.spawnInterval && controller.layerCount <  controller.maxLayer)
				{
					switch(controller.formationId)
					{
						case 0: {FlankLeft(controller, randomHeight); break;}
						case 1: {FlankRight(controller, randomHeight); break;}
						case 2: {Wedge(controller, randomHeight); break;}
						case 3: {Square(controller, randomHeight); break;}
						case 4: {RandomSpawn(controller, randomHeight); break;}
						default: {Debug.LogError("No such formation Id"); break;}
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// The x offset grows with the layer: layer 1 sits 2.5–4 to the right and layer 3 sits
		/// 7.5–12 to the right. FlankRight mirrors this to the left.
		/// </summary>
		private void FlankLeft(KamikazeController controller, float randomHeight)
		{
			controller.layerCount++;
			Spawn(controller, new Vector3(controller.transform.position.x + controller.layerCount * Random.Range(2.5f, 4.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
		}
		
		private void FlankRight(KamikazeController controller, float randomHeight)
		{
			controller.layerCount++;
			Spawn(controller, new Vector3(controller.transform.position.x - controller.layerCount * Random.Range(2.5f, 4.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
		}
		
		private void Wedge(KamikazeController controller, float randomHeight)
		{
			controller.layerCount++;
			// Layer 1 is a single plane at the controller's exact position with no height offset.
			// Each later layer adds a pair at ±layer×(2–4), so 4 layers give 7 planes.
			if(controller.layerCount == 1)
			{
				Spawn(controller, controller.transform.position, Quaternion.Euler(0f, 180f, 0f));
			}
			else
			{
				Spawn(controller, new Vector3(controller.transform.position.x - controller.layerCount * Random.Range(2.0f, 4.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
				Spawn(controller, new Vector3(controller.transform.position.x + controller.layerCount * Random.Range(2.0f, 4.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
			}
		}
		
		/// <summary>
		/// Each layer spawns four planes, at ±2–4 and ±4–6 on x. The offsets do not grow with the
		/// layer, so 2 layers give 8 planes near the same spots.
		/// </summary>
		private void Square(KamikazeController controller, float randomHeight)
		{
			controller.layerCount++;
			Spawn(controller, new Vector3(controller.transform.position.x - Random.Range(2.0f, 4.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
			Spawn(controller, new Vector3(controller.transform.position.x + Random.Range(2.0f, 4.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));	

			Spawn(controller, new Vector3(controller.transform.position.x - Random.Range(4.0f, 6.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
			Spawn(controller, new Vector3(controller.transform.position.x + Random.Range(4.0f, 6.0f), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));			
		}
		
		private void RandomSpawn(KamikazeController controller, float randomHeight)
		{
			controller.layerCount++;
			// x is spread across the full shared movementLimit on either side of the controller.
			Spawn(controller, new Vector3(controller.transform.position.x + Random.Range(-movementLimit, movementLimit), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
		}
		
		/// <summary>
		/// Every plane is a new instance of kamikazePlane turned 180° about Y. Spawning updates
		/// lastSpawn, so the interval is measured from the most recent layer.
		/// </summary>
		private void Spawn(KamikazeController controller, Vector3 position, Quaternion rotation)
		{
			Instantiate(controller.kamikazePlane, position, rotation);
			controller.lastSpawn = Time.time;
		}
	}
}
