using UnityEngine;

public class KamikazeController : MonoBehaviour, ITFSMClient {

	private int curWave;
	private TFSMState currentState;
	private LevelInfo levelData;
	private float lastWave;
	private TFSMState previousState;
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
		levelData = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>();
	}
	
	private void FixedUpdate () {
		TFSM.Instance.Execute(this);
	}
	
	private void Start () {
		curWave = 1;
		lastWave = Time.time - waveDelay;
		formationId = 0;
		StartFSM();
	}

	private void StartFSM ()
	{
		TFSM.Instance.RegisterState<Idle>(typeof(KamikazeController));
		TFSM.Instance.RegisterState<SpawnPlane>(typeof(KamikazeController));
		TFSM.Instance.RegisterState<DestroyController>(typeof(KamikazeController));
		
		Messenger.Broadcast("BossSpawn", gameObject);
		AlterState(typeof(Idle));
	}

	public class DestroyController : TFSMState 
	{
		static private float finishDelay = 3.5f;
		
		public override void PrepareToExecute(ITFSMClient obj) {
			KamikazeController taskManager = obj as KamikazeController;
			taskManager.startDestroyTick = Time.time;
			
			Messenger.Broadcast("BossDie", taskManager.gameObject);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			KamikazeController taskManager = obj as KamikazeController;

			if(Time.time > taskManager.startDestroyTick + finishDelay)
			{
				return typeof(Idle);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			KamikazeController taskManager = obj as KamikazeController;
			taskManager.rewards.SpawnReward(taskManager.gameObject, taskManager.levelData);
			
			Messenger.Broadcast("BossRemove", taskManager.gameObject);
			Destroy(taskManager.gameObject);
		}
	}

	public class Idle : TFSMState 
	{
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			KamikazeController taskManager = obj as KamikazeController;
			
			if(taskManager.curWave > taskManager.maxWave)
			{
				return typeof(DestroyController);
			}
			else if (Time.time > taskManager.lastWave + taskManager.waveDelay)
			{
				taskManager.curWave++;
				if(taskManager.overrideFormation == 0){
					taskManager.formationId = Random.Range(0, 5);
				}
				else if(taskManager.overrideFormation==1){
					taskManager.formationId = Random.Range(1,3);
				}
				else{
					taskManager.formationId = taskManager.overrideFormation;
				}
				taskManager.lastWave = Time.time;
				return typeof(SpawnPlane);
			}
			
			return null;
		}
	}

	public class SpawnPlane : TFSMState 
	{
		static private float movementLimit = 9f;
		
		public override void PrepareToExecute (ITFSMClient obj)
		{
			KamikazeController taskManager = (KamikazeController)obj;
			taskManager.layerCount = 0;
			taskManager.lastSpawn = Time.time - taskManager.spawnInterval;
			
			Player playerData = taskManager.levelData.playerData;
			
			if(playerData.IsAlive()){
				movementLimit = playerData.movementLimit;
			}

			switch(taskManager.formationId)
			{
				case 0: {taskManager.maxLayer = 3; break;}
				case 1: {taskManager.maxLayer = 3; break;}
				case 2: {taskManager.maxLayer = 4; break;}
				case 3: {taskManager.maxLayer = 2; break;}
				case 4: {taskManager.maxLayer = 8; break;}
				default: {Debug.LogError("No such formation Id"); break;}
			}
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			KamikazeController taskManager = (KamikazeController)obj;
			if(taskManager.layerCount >= taskManager.maxLayer)
			{
				return typeof(Idle);
			}
			else
			{
				float randomHeight = Random.Range(taskManager.levelData.playerData.originPos.y - taskManager.levelData.playerData.heightLimit, taskManager.levelData.playerData.originPos.y + taskManager.levelData.playerData.heightLimit);
				if(Time.time > taskManager.lastSpawn + taskManager.spawnInterval && taskManager.layerCount <  taskManager.maxLayer)
				{
					switch(taskManager.formationId)
					{
						case 0: {FlankLeft(taskManager, randomHeight); break;}
						case 1: {FlankRight(taskManager, randomHeight); break;}
						case 2: {Wedge(taskManager, randomHeight); break;}
						case 3: {Square(taskManager, randomHeight); break;}
						case 4: {RandomSpawn(taskManager, randomHeight); break;}
						default: {Debug.LogError("No such formation Id"); break;}
					}
				}
				return null;
			}
		}
		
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
			Spawn(controller, new Vector3(controller.transform.position.x + Random.Range(-movementLimit, movementLimit), controller.transform.position.y + randomHeight, controller.transform.position.z), Quaternion.Euler(0f, 180f, 0f));
		}
		
		private void Spawn(KamikazeController controller, Vector3 position, Quaternion rotation)
		{
			Instantiate(controller.kamikazePlane, position, rotation);
			controller.lastSpawn = Time.time;
		}
	}
}
