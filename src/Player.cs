/*
 * Drives the player's plane through three states (Intro, Idle, Die) registered with the shared
 * TFSM, which FixedUpdate ticks every physics step. Intro flies the plane to originPos and refills
 * health, then iTween's completion callback switches to Idle. Idle reads the pad or accelerometer
 * each step and starts the FireTimer and optional RegenerateHealth coroutines, which it stops
 * through flags on exit. The timed power-ups change the shared fields damageMultiplier, ammoType
 * and the cannon set, and a half-second countdown coroutine undoes each change. UpdateHealth is
 * the single path for damage and healing, and it moves the plane to Die when health reaches 0.
 */
using UnityEngine;
using System.Collections;

public class Player : Airplane, ITFSMClient
{		
	public class Intro : TFSMState
	{
		/// <summary>
		/// Seconds for the fly-in. The MoveTo ends 0.5 s early so the plane settles before the
		/// rotation completes and triggers Idle.
		/// </summary>
		public static float introAnimLength = 3;
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Player player = obj as Player;
			
			// Health starts at 1, not 0, because UpdateHealth ignores every change while IsAlive
			// is false, so the refill below could not add anything.
			player.health = 1;
			// The coroutine is stored in fieldRepairCoroutine, so StartRepair cannot start a
			// second refill while this one runs. With originHealth 100 it adds 100/3*0.1, about
			// 3.33, every 0.1 s and fills in about 3 s.
			player.fieldRepairCoroutine = CoroutineManager.StartCoroutine(player.RegenerateHealthOnce(introAnimLength));
			player.transform.position = new Vector3(10, 10, 0);
			iTween.MoveTo(player.gameObject, iTween.Hash("position", player.originPos, 
													"time", introAnimLength - 0.5f, 
													"easetype", iTween.EaseType.easeOutExpo));

			// iTween sends "AlterState" to this GameObject with typeof(Idle) when the spin
			// finishes, so the intro ends here rather than through ExecuteStateLogic.
			iTween.RotateBy(player.gameObject, iTween.Hash("amount", new Vector3(0,0,2),
													  "time", introAnimLength,
													  "easetype", iTween.EaseType.easeOutExpo,
													  "oncomplete", "AlterState",
													  "oncompleteparams", typeof(Player.Idle)));
			AudioController.Play("Fly Intro Loud", player.myTransform);	
		}
	
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Messenger.Broadcast("GameIntroDone");
		}
	}
	
	public class Idle : TFSMState
	{
		/// <summary>
		/// defaultY, invertControl and controlEffect are static and shared by every Player.
		/// PrepareToExecute resets them each time Idle is entered.
		/// </summary>
		public static float defaultY;
		public static float invertControl;
		public static float controlEffect;
		/// <summary>
		/// analogPad and fireButton must be assigned before Idle runs. FireTimer reads fireButton
		/// on every poll, and analogPad is read every step when controlType is 0.
		/// </summary>
		public static UIJoystickButton analogPad;	
		public static FireButton fireButton;
		public static int controlType;
		public static int gameMode;
		
		private static float scrWidth, scrHeight;
		
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Player player = obj as Player;
			scrWidth = Screen.width;
			scrHeight = Screen.height;
			defaultY = player.levelData.optionsData.calibration;
			controlEffect = 0;
			if(player.levelData.optionsData.invertControl)
				invertControl = -1;
			else
				invertControl = 1;
			// Each listener added here must be removed in ExecutionDone, or rain and invert events
			// would keep reaching this state after it has left.
			Messenger.AddListener<bool>("InvertControl", OnInvertControl);
			Messenger.AddListener<int>("Raining", OnRaining);
            Messenger.AddListener("RainingStop", OnRainingStop);

            // Armory slot 0 turns on passive regeneration.
            if (player.armoryData.itemEquipped[0])
				CoroutineManager.StartCoroutine(player.RegenerateHealth());			
			player.fireTimerCoroutine = CoroutineManager.StartCoroutine(player.FireTimer());		
			AudioController.Play("Fly Normal");
		}
	
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			Player player = obj as Player;
			
			float sidewaysMovement = 0;
			float verticalMovement = 0;
			float tilt = 0;
			
			switch(controlType)
			{
				// Analog Pad
				case 0:	
					// The pad's x axis moves the plane sideways, scaled by 0.75, and its y axis
					// moves it vertically, scaled by 0.5. controlEffect is subtracted so that rain
					// pushes the plane while it flies.
					sidewaysMovement = -analogPad.Position.x * player.speed * Time.deltaTime * 0.75f - controlEffect;
					verticalMovement = invertControl * analogPad.Position.y * player.speed * Time.deltaTime * 0.5f;

					// gameMode 1 mirrors the bank angle. The sine term adds a 2-degree wobble at 6
					// rad/s so the plane bobs even when held still.
					if(gameMode == CurrentScore.gameModes.MODE_HUNTING)
						tilt = Mathf.Clamp(-analogPad.Position.x*30, -30, 30) + Mathf.Sin(Time.time*6)*2;
					else
						tilt = Mathf.Clamp(analogPad.Position.x*30, -30, 30) + Mathf.Sin(Time.time*6)*2;

					break;
				// Gyro Perfect
				case 1:	
					// This mode steers to a position, not a speed. The target x is the tilt
					// rounded to 1/50 steps times 18, so tilt 0.5 targets x=9. The gap between the
					// current x and the target sets the step, and the negated Translate below
					// moves the plane toward the target. Rain drift is tripled here.
					sidewaysMovement = (player.myTransform.position.x - Mathf.Round(Input.acceleration.x*50)/50 * 18) * player.speed * Time.deltaTime * 0.2f - controlEffect*3;	
					// Tilt is measured from the calibrated defaultY and rounded to tenths, so a
					// deviation under 0.05 rounds to 0 and works as a dead zone.
					verticalMovement = invertControl*(Mathf.Round((Input.acceleration.y-defaultY)*10)/10) * player.speed * Time.deltaTime * 2;	

					if(gameMode == CurrentScore.gameModes.MODE_HUNTING)
						tilt = Mathf.Clamp(-Input.acceleration.x*60, -30, 30) + Mathf.Sin(Time.time*6)*2;
					else
						tilt = Mathf.Clamp(Input.acceleration.x*60, -30, 30) + Mathf.Sin(Time.time*6)*2;

					break;	
				// Gyro Precise
				case 2:	
					// Sideways speed follows the tilt directly, rounded to 1/20 steps and scaled
					// by 2.
					sidewaysMovement = -Mathf.Round((Input.acceleration.x)*20)/20 * player.speed * Time.deltaTime * 2 - controlEffect;	
					verticalMovement = invertControl*(Mathf.Round((Input.acceleration.y-defaultY)*10)/10) * player.speed * Time.deltaTime * 2;			

					if(gameMode == CurrentScore.gameModes.MODE_HUNTING)
						tilt = Mathf.Clamp(-Input.acceleration.x*120, -30, 30) + Mathf.Sin(Time.time*6)*2;
					else
						tilt = Mathf.Clamp(Input.acceleration.x*120, -30, 30) + Mathf.Sin(Time.time*6)*2;

					break;	
			}
				
			// Movement
			player.myTransform.Translate(-sidewaysMovement, Mathf.Clamp(verticalMovement, -0.2f, 0.2f), 0, Space.World);
			
			// Tilting
			player.myTransform.localEulerAngles = Vector3.forward * Mathf.LerpAngle(player.myTransform.localEulerAngles.z, tilt, 5 *Time.deltaTime);
			
			// Clamp Position
			player.myTransform.position = new Vector3(Mathf.Clamp(player.myTransform.position.x, player.originPos.x-player.movementLimit, player.originPos.x+player.movementLimit),
												 Mathf.Clamp(player.myTransform.position.y, player.originPos.y-player.heightLimit, player.originPos.y+player.heightLimit),
												 player.originPos.z
												 );
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Player player = obj as Player;
			
			// Stop Health Regenerating
			player.regenerateHealthIsRunning = false;

			// Stop FireTimer
			player.fireTimerIsRunning = false;
			CoroutineManager.DestroyCoroutine(player.fireTimerCoroutine);
			
			Messenger.RemoveListener<bool>("InvertControl", OnInvertControl);
			Messenger.RemoveListener<int>("Raining", OnRaining);
			Messenger.RemoveListener("RainingStop", OnRainingStop);
			
		}
		
		private void OnInvertControl(bool state)
		{
			if(state)
			{
				invertControl = -1;
				Debug.Log("Inverted");
			}
			else
			{
				invertControl = 1;
				Debug.Log("Not Inverted");
			}
		}
		
		private void OnRaining(int direction)
		{
			// Direction 0 makes the rain push toward -x and any other value toward +x, through the
			// negated Translate in ExecuteStateLogic.
			if(direction == 0)
				controlEffect = -0.05f;
			else
				controlEffect = 0.05f;
		}
		
		private void OnRainingStop()
		{
			controlEffect = 0;
		}
	}

	public class Die : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Player player = obj as Player;
			
			// On entry the plane explodes once, spins slowly, sinks 9 units below originPos at
			// speed 5 and hides every child whose name contains "LaserSight". A second explosion
			// and sound follow when the state is left.
			Instantiate(player.explosion, player.myTransform.position, Quaternion.identity);

			iTween.RotateBy(player.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0, 2),
													  "time", 3f,
													  "easetype", iTween.EaseType.linear));
			iTween.MoveTo(player.gameObject, iTween.Hash("y", player.originPos.y - 9,
													"speed", 5f));
			foreach(Transform child in player.transform)
			{
				if(child.name.Contains("LaserSight"))
					child.gameObject.SetActive(false);
			}
		}
	
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Player player = obj as Player;
			Instantiate(player.explosion, player.myTransform.position, Quaternion.identity);	
			AudioController.Play("explosion");
		}
	}
		
	public float heightLimit = 4.0f;
	public float movementLimit = 9.0f;
	public GameObject bullet, bulletDouble;
	public GameObject laser, laserDouble;
	public GameObject missile;
	public GameObject cannon1, cannon2, cannon3, cannon4, cannon5, cannon6, cannon7;
	public bool doubleDamage, godMode;
	public GameObject forceField, splash, magnet, crosshair, flareBomb, megaBomb, muzzle;
	
	public float damageMissile;
	public float shootCooldown;
	public float regainHealthRate;
	public float regainHealthAfter;
	/// <summary>
	/// Full health, captured in Start before Intro lowers health to 1. All healing is capped at
	/// this value.
	/// </summary>
	[HideInInspector]
	public	float originHealth;
	public float health;
	public bool spreadAttack;
	[HideInInspector]
	public float damageMultiplier;
	public float damageAdditional;
	public float damage;
	public float missileCooldown;
	public bool homingMissile;
	
	private ArmoryStatus armoryData;
	private float originShootCooldown;
	/// <summary>
	/// Time.time of the last damage that was actually applied. RegenerateHealth compares against it
	/// to pause regeneration.
	/// </summary>
	private float _lastDamage;
	private CoroutineBase fieldRepairCoroutine;
	private bool fireTimerIsRunning;
	private bool regenerateHealthIsRunning;
	private Transform myTransform;
	private string audioType;
	private GameObject ammoType;
	private CoroutineBase fireTimerCoroutine;
	
	private TFSMState previousState;	
	private float spreadTime;
	private float invincibleTime;
	private TFSMState currentState;
	private float homingMissileTime;
	private float doubleDamageTime;
	public TFSMState CurrentState
	{
		get { return currentState; }
		set { currentState = value; }
	}
	public float lastDamage
	{
		get { return _lastDamage; }
	}
	
	public TFSMState PreviousState
	{
		get { return previousState; }
		set { previousState = value; }
	}
	
	/// <summary>
	/// Also the target of iTween's "oncomplete" message in Intro, so its name and signature must
	/// stay as they are.
	/// </summary>
	private void AlterState(System.Type nextState)
	{
		TFSM.Instance.SetState(this, nextState);
	}
	
	private IEnumerable DoubleDamageTimer()
	{
		while(doubleDamage)
		{
			doubleDamageTime -= 0.5f;
			
			// Each tick removes 0.5 s, so the about-to-stop warning fires only when the remaining
			// time lands exactly on 5. A start value of 8 does, through 7.5, 7 and so on. A value
			// such as 7.3 never hits 5.
			if(doubleDamageTime == 5)
			{
				Messenger.Broadcast("PlayerDoubleDamageAboutToStop", 5f);
			}
			else if(doubleDamageTime <= 0)
			{
				doubleDamage = false;
				// Halving undoes the ×2 from StartDoubleDamage, and the ammo is swapped back to
				// the plain prefab.
				damageMultiplier /= 2;			
				if(ammoType == bulletDouble)
					ammoType = bullet;
				else if(ammoType == laserDouble)
					ammoType = laser;
				
				Messenger.Broadcast("PlayerDoubleDamageStop");
				yield break;
			}
			yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}
	
	private IEnumerable FireTimer()
	{
		fireTimerIsRunning = true;
		
		// Set Type of Bullet
		if(armoryData.itemEquipped[3])
			cannon3.SetActive(true);
		else
			cannon3.SetActive(false);
		
		cannon4.SetActive(false);
		cannon5.SetActive(false);
		cannon6.SetActive(false);
		cannon7.SetActive(false);
	
		// Armory slot 5 swaps bullets for the laser: 3× damage at twice the cooldown. Combined
		// with the minigun, the cooldown becomes 1.5× the original.
		if(armoryData.itemEquipped[5])
		{
			ammoType = laser;
			audioType = "Shoot Laser";
			damageMultiplier = 3;
			shootCooldown = 2 * originShootCooldown;
		}
		else
		{
			ammoType = bullet;
			audioType = "Shoot Normal";
			damageMultiplier = 1;
			shootCooldown = originShootCooldown;
		}
		
		// Minigun makes player's shooting faster
		if(armoryData.itemEquipped[4])
			shootCooldown *= 0.75f;
		
		// Scope - draw crosshair
		if(armoryData.itemEquipped[1])
		{
			GameObject crosshairClone;
			// Each crosshair is parented to its cannon so that it moves with the plane.
			crosshairClone = Instantiate(crosshair, cannon1.transform.position, cannon1.transform.rotation) as GameObject;
			crosshairClone.transform.parent = cannon1.transform;
			crosshairClone = Instantiate(crosshair, cannon2.transform.position, cannon2.transform.rotation) as GameObject;
			crosshairClone.transform.parent = cannon2.transform;

			if(cannon3.activeSelf)
			{
				crosshairClone = Instantiate(crosshair, cannon3.transform.position, cannon3.transform.rotation) as GameObject;
				crosshairClone.transform.parent = cannon3.transform;
			}
		}

		// Backdating both timestamps by one cooldown lets the first press fire at once.
		float lastShootTime = Time.time - shootCooldown;
		float lastMissileTime = Time.time - missileCooldown;
		// The button is polled every 0.1 s, so the effective fire interval is the cooldown rounded
		// up to the next poll. A cooldown of 0.25 fires about every 0.3 s.
		while(fireTimerIsRunning)
		{
			if(Idle.fireButton.IsPressed)
			{
							// Send Message for Statistic
							if(Time.time - shootCooldown > lastShootTime)
							{
								Messenger.Broadcast("PlayerFire");
								Shoot(cannon1.transform);
								Shoot(cannon2.transform);
								if(doubleDamage || spreadAttack)
									AudioController.Play(audioType, 1f);
								else
									AudioController.Play(audioType);
									
								if(cannon3.activeSelf)
									Shoot(cannon3.transform);
								if(cannon4.activeSelf)
									Shoot(cannon4.transform);
								if(cannon5.activeSelf)
									Shoot(cannon5.transform);
								if(cannon6.activeSelf)
									Shoot(cannon6.transform);
								if(cannon7.activeSelf)
									Shoot(cannon7.transform);

								lastShootTime = Time.time;
							}
							if(homingMissile && Time.time - missileCooldown > lastMissileTime)
							{
								Messenger.Broadcast("PlayerMissile");
								ShootMissile();
								lastMissileTime = Time.time;
							}
			}
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}	

	/// <summary>
	/// Drives the current state's ExecuteStateLogic once per physics step.
	/// </summary>
	private void FixedUpdate()
	{
		TFSM.Instance.Execute(this);	
	}
	
	private IEnumerable HomingMissileTimer()
	{
		while(homingMissile)
		{
			homingMissileTime -= 0.5f;
			if(homingMissileTime == 5)
			{
				Messenger.Broadcast("PlayerHomingMissileAboutToStop", 5f);
			}
			else if(homingMissileTime <= 0)
			{
				homingMissile = false;
	
				Messenger.Broadcast("PlayerHomingMissileStop");
				yield break;
			}
			yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}
	
	private IEnumerable InvincibleTimer()
	{
		while(godMode)
		{
			invincibleTime -= 0.5f;
			if(invincibleTime == 5)
			{
				Messenger.Broadcast("PlayerInvincibilityAboutToStop", 5f);
			}
			else if(invincibleTime <= 0)
			{
				godMode = false;
				forceField.SetActive(false);
				
				Messenger.Broadcast("PlayerInvincibilityStop");				
				yield break;
			}
			yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}

	public bool IsAlive ()
	{
		// Health is floored at 0 by UpdateHealth, so 0 means dead.
		return (health > 0);
	}

	void OnDisable()
	{
		fireTimerIsRunning = false;
		regenerateHealthIsRunning = false;
	}

	private IEnumerable RegenerateHealth()
	{
		regenerateHealthIsRunning = true;
		
		bool isRegenerating = false;
		// Backdating by regainHealthAfter lets regeneration begin on the first check if no damage
		// has been taken.
		float lastRegen = Time.time - regainHealthAfter;
		while(regenerateHealthIsRunning)
		{
			if(!isRegenerating)
			{				
				// Any damage since the last mark restarts the regainHealthAfter wait. Only when
				// that wait passes without damage does the loop switch to regenerating.
				if(lastDamage > lastRegen-0.1f)
				{
					isRegenerating = false;
					lastRegen = Time.time;
				}
				if(Time.time - lastRegen > regainHealthAfter)
				{
					isRegenerating = true;
					lastRegen = Time.time;
				}

				yield return new CoroutineManager.WaitForSeconds(0.1f);
			}
			else
			{	
				// Damage while regenerating drops back to the waiting phase.
				if(lastDamage > lastRegen)
				{
					isRegenerating = false;
					lastRegen = Time.time;
				}
				else if(health >= originHealth)
				{
					health = originHealth;
					isRegenerating = false;
				}
				else if(health < originHealth)
				{
					// Each 0.1 s tick adds regainHealthRate of full health per second. With
					// originHealth 100 and rate 0.05 that is 0.5 per tick, 5 per second.
					UpdateHealth(originHealth * regainHealthRate * 0.1f);	
				}
				yield return new CoroutineManager.WaitForSeconds(0.1f);
			}
		}
	}
	
	public IEnumerable RegenerateHealthOnce(float duration)
	{
		bool isRegenerating = true;
		while(isRegenerating && IsAlive())
		{
			if(health >= originHealth)
			{
				health = originHealth;
				isRegenerating = false;
			}
			else
			{
				// Adds 1/duration of full health per second, so a refill from empty takes
				// duration seconds. UpdateHealth caps any overshoot at originHealth.
				UpdateHealth(originHealth / duration * 0.1f);	
			}
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}
	
	void Shoot(Transform cannon)
	{
		GameObject bullet = Instantiate(ammoType, cannon.position, cannon.rotation) as GameObject;

		// For example, damage 10 with a laser (3) under double damage (×2) gives 60 plus
		// damageAdditional.
		bullet.GetComponent<Bullet>().damage = this.damage * this.damageMultiplier + this.damageAdditional;
		
		if(muzzle != null) {
			Instantiate(muzzle, cannon.position + cannon.forward * 0.15f, Quaternion.identity);
		}
	}
	
	void ShootMissile()
	{
		GameObject missile = Instantiate(this.missile, transform.position, transform.rotation) as GameObject;
		missile.GetComponent<Bullet>().damage = this.damageMissile;
		// During the boss stage the missile is flagged so that its target search picks the
		// farthest enemy instead of the nearest.
		if(levelData.CurrentState.GetType() == typeof(LevelInfo.SpawnBoss))
			missile.GetComponent<PlayerMissile>().isBoss = true;
		else
			missile.GetComponent<PlayerMissile>().isBoss = false;
		AudioController.Play("Missile Launch");
	}
	
	private IEnumerable SpreadAttackTimer()
	{
		while(spreadAttack)
		{
			spreadTime -= 0.5f;
			if(spreadTime == 5)
			{
				Messenger.Broadcast("PlayerSpreadAttackAboutToStop", 5f);
			}
			else if(spreadTime <= 0)
			{
				spreadAttack = false;
				damageMultiplier *= 1.3333334f;
				cannon4.SetActive(false);
				cannon5.SetActive(false);
				cannon6.SetActive(false);
				cannon7.SetActive(false);
				
				Messenger.Broadcast("PlayerSpreadAttackStop");
				yield break;
			}
			yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}
	
	private void Start()
	{
		// Must run before StartFSM, because Intro overwrites health with 1.
		originHealth = health;
		damageMultiplier = 1;
		
		// Kept so that FireTimer can rebuild shootCooldown from the base value each time Idle
		// starts.
		originShootCooldown = shootCooldown;
		
		armoryData = levelData.armoryData;
		
		// Attract Items
		if(armoryData.itemEquipped[2])
		{
			magnet.GetComponent<Magnet>().magnetSpeed = 15;
			magnet.GetComponent<SphereCollider>().radius = 15;
		}
		else
		{
			magnet.GetComponent<Magnet>().magnetSpeed = 6;
			magnet.GetComponent<SphereCollider>().radius = 6;
		}
		
		forceField.SetActive(false);
		StartFSM();
	}
	
	public void StartBombing()
	{
		// Uses one mega bomb from slot 0, only while flying in Idle and only when no object tagged
		// "Consumables" exists, so at most one consumable is active at a time.
		if(armoryData.consumablesAmount[0] > 0 && currentState.GetType() == typeof(Idle) 
			&& !GameObject.FindGameObjectWithTag("Consumables"))
		{
			armoryData.consumablesAmount[0]--;
			Instantiate(megaBomb, Vector3.zero, Quaternion.identity);
		}
	}
	
	public void StartDoubleDamage(float time)
	{
		// A repeat pickup only resets the remaining time. The multiplier and the timer coroutine
		// are applied once, while doubleDamage is false.
		doubleDamageTime = time;
		if(!doubleDamage)
		{
			doubleDamage = true;
			damageMultiplier *= 2;
			
			if(ammoType == bullet)
				ammoType = bulletDouble;
			else if(ammoType == laser)
				ammoType = laserDouble;
					
			CoroutineManager.StartCoroutine(DoubleDamageTimer());
		}
		Messenger.Broadcast("PlayerDoubleDamageStart", time);
	}
	
	public void StartFlare()
	{
		// Same rules as StartBombing, using the flare stock in slot 2. The flare spawns at the
		// plane instead of the origin.
		if(armoryData.consumablesAmount[2] > 0 && currentState.GetType() == typeof(Idle)
			&& !GameObject.FindGameObjectWithTag("Consumables"))
		{
			armoryData.consumablesAmount[2]--;
			Instantiate(flareBomb, myTransform.position, Quaternion.identity);
		}
	}
	
	private void StartFSM()
	{
		myTransform = transform;
		// All three states are registered before the first AlterState, because SetState goes by
		// type.
		TFSM.Instance.RegisterState<Intro>(typeof(Player)); 
		TFSM.Instance.RegisterState<Idle>(typeof(Player));
		TFSM.Instance.RegisterState<Die>(typeof(Player));
		AlterState(typeof(Intro));
	}
	
	public void StartHomingMissile(float time)
	{
		homingMissileTime = time; 
		if(!homingMissile)
		{
			homingMissile = true;
			CoroutineManager.StartCoroutine(HomingMissileTimer());
		}
		
		Messenger.Broadcast("PlayerHomingMissileStart", time);
	}
	
	public void StartInvincibility(float time)
	{
		invincibleTime = time; 
		
		if(!godMode)
		{
			godMode = true;
			CoroutineManager.StartCoroutine(InvincibleTimer());
		}
		
		forceField.SetActive(true);
		
		Messenger.Broadcast("PlayerInvincibilityStart", time);
	}

	public void StartRepair()
	{
		// Repair needs stock in slot 1 and missing health. It won't start while another refill,
		// including the intro refill, is still running, so a tap then costs nothing.
		if(armoryData.consumablesAmount[1] > 0 && health < originHealth)
		{
			if(fieldRepairCoroutine == null || !fieldRepairCoroutine.isRunning())
			{
				fieldRepairCoroutine = CoroutineManager.StartCoroutine(RegenerateHealthOnce(3));
				armoryData.consumablesAmount[1]--;
				Messenger.Broadcast("StartFieldRepair");
			}
		}
	}
	
	public void StartSpreadAttack(float time)
	{
		spreadTime = time;
		if(!spreadAttack)
		{
			spreadAttack = true;
			// ×0.75 spreads the damage over four extra cannons. SpreadAttackTimer undoes it with
			// ×1.3333334, back to about 1.
			damageMultiplier *= 0.75f;
			cannon4.SetActive(true);
			cannon5.SetActive(true);
			cannon6.SetActive(true);
			cannon7.SetActive(true);
			CoroutineManager.StartCoroutine(SpreadAttackTimer());
		}
		
		Messenger.Broadcast("PlayerSpreadAttackStart", time);
	}

	public void UpdateHealth (float healthModifier)
	{
		if(IsAlive())
		{
			// Damage is ignored during invincibility, and health is floored at 0. A modifier of
			// exactly 0 changes nothing.
			if(healthModifier < 0 && godMode == false)
			{
				if(health+healthModifier < 0)
					health = 0;
				else
					health += healthModifier;
				
				_lastDamage = Time.time;
				Messenger.Broadcast("PlayerTakingDamage", healthModifier);
				if(levelData.optionsData.optionVibrate)
					HandheldProxy.Vibrate();
					
				// Reaching 0 broadcasts PlayerDie and enters Die. After that IsAlive is false, so
				// every later damage or heal is ignored.
				if(health == 0)
				{
					Messenger.Broadcast("PlayerDie", gameObject);
					AlterState(typeof(Die));
				}
			}
			else if(healthModifier > 0)
			{
				if(health+healthModifier > originHealth)
					health = originHealth;
				else
					health += healthModifier;
				// The broadcast carries the requested amount, which can be more than was added
				// when the cap was hit.
				Messenger.Broadcast("PlayerGainHealth", healthModifier);
			}
		}		
	}
}
