// Prefabs.cs: the prefab assets (what Unity's prefab files hold) that the scenes' fields and Resources.Load name.
using UnityEngine;

/// <summary>
/// Holds one GameObject per prefab, filled in by Build. Scenes and builders read these fields, so
/// each one stays null until Build has assigned it.
/// </summary>
public static class Prefabs
{
	// Art: blank placeholders (no screen here).
	public static GameObject Explosion, SmallExplosion, Muzzle, Splash, Smoke, Debris, DebrisWing, DebrisHead;
	public static GameObject BurningEffect, LightningEffect, Crosshair, SlamSplash;
	// Shots.
	public static GameObject PlayerBullet, PlayerBulletDouble, PlayerLaser, PlayerLaserDouble, PlayerMissile;
	public static GameObject EnemyBullet, EnemyMissile;
	// Pick-ups and consumables.
	public static GameObject Coin, HealthPack, BuffDoubleDamage, BuffHomingMissile, BuffInvincibility, BuffSpreadAttack;
	public static GameObject MegaBomb, FlareBomb;
	// Planes.
	public static GameObject EnemyPlane1, EnemyPlane2, EnemyPlane3, EnemyZeppelin;
	public static GameObject BossTurret, ShipTurret, BossHorton, BossKamikaze, KamikazeController, BossArado;
	public static GameObject DeadUS, DeadRUS, DeadUK, DeadFrench, DeadKor;
	// Scenery.
	public static GameObject Island1, Island2, Island3, IslandLand, IslandBig1, IslandBig2, IslandBig3, BigShip1;

	/// <summary>
	/// Order matters. Builders read fields assigned earlier in this method: Shot reads
	/// SmallExplosion, Regular reads Muzzle, Splash and EnemyBullet, Rewards reads Coin, HealthPack
	/// and the buffs, and ShipTurret reads EnemyMissile. Keep each assignment above the prefabs
	/// whose builders use it.
	/// </summary>
	public static void Build()
	{
		Explosion = Blank("Explosion");
		SmallExplosion = Blank("SmallExplosion");
		Muzzle = Blank("Muzzle");
		Splash = Blank("Splash");
		// Smoke is the only art prefab given a component, a ParticleEmitter. The others come from
		// Blank and carry nothing.
		Smoke = Engine.Prefab("Smoke", delegate(GameObject root) { root.AddComponent<ParticleEmitter>(); });
		Debris = Blank("Debris");
		DebrisWing = Blank("DebrisWing");
		DebrisHead = Blank("DebrisHead");
		BurningEffect = Blank("BurningEffect");
		LightningEffect = Blank("LightningEffect");
		Crosshair = Blank("Crosshair");
		SlamSplash = Blank("SlamSplash");

		// The double bullet differs only in its prefab name. It has the same PlayerBullet tag and
		// component, the same 0.3 radius and the same speed of 40, twice the enemy bullet's 20.
		PlayerBullet = Shot<PlayerBullet>("PlayerBullet", "PlayerBullet", 40f);
		PlayerBulletDouble = Shot<PlayerBullet>("PlayerBulletDouble", "PlayerBullet", 40f);
		PlayerLaser = Laser("PlayerLaser");
		PlayerLaserDouble = Laser("PlayerLaserDouble");
		PlayerMissile = Engine.Prefab("PlayerMissile", BuildPlayerMissile);
		EnemyBullet = Shot<EnemyBullet>("EnemyBullet", "EnemyBullet", 20f);
		EnemyMissile = Engine.Prefab("EnemyMissile", BuildEnemyMissile);

		// A coin is worth 10 gold and a health pack gives 25 health. The four buff prefabs keep
		// their components' default values.
		Coin = Engine.Prefab("Coin", delegate(GameObject root) { PickUp<Coin>(root).goldValue = 10; });
		HealthPack = Engine.Prefab("HealthPack", delegate(GameObject root) { PickUp<HealthPack>(root).healthValue = 25; });
		BuffDoubleDamage = Engine.Prefab("BuffDoubleDamage", delegate(GameObject root) { PickUp<BuffDoubleDamage>(root); });
		BuffHomingMissile = Engine.Prefab("BuffHomingMissile", delegate(GameObject root) { PickUp<BuffHomingMissile>(root); });
		BuffInvincibility = Engine.Prefab("BuffInvincibility", delegate(GameObject root) { PickUp<BuffInvincibility>(root); });
		BuffSpreadAttack = Engine.Prefab("BuffSpreadAttack", delegate(GameObject root) { PickUp<BuffSpreadAttack>(root); });
		MegaBomb = Engine.Prefab("MegaBomb", BuildMegaBomb);
		FlareBomb = Engine.Prefab("FlareBomb", BuildFlareBomb);

		EnemyPlane1 = Engine.Prefab("EnemyPlane1", BuildEnemyPlane1);
		EnemyPlane2 = Engine.Prefab("EnemyPlane2", BuildEnemyPlane2);
		EnemyPlane3 = Engine.Prefab("EnemyPlane3", BuildEnemyPlane3);
		EnemyZeppelin = Engine.Prefab("EnemyZeppelin", BuildEnemyZeppelin);
		BossTurret = Engine.Prefab("BossTurret", BuildBossTurret);
		ShipTurret = Engine.Prefab("ShipTurret", BuildShipTurret);
		BossHorton = Engine.Prefab("BossHorton", BuildBossHorton);
		BossKamikaze = Engine.Prefab("BossKamikaze", BuildBossKamikaze);
		KamikazeController = Engine.Prefab("KamikazeController", BuildKamikazeController);
		BossArado = Engine.Prefab("BossArado", BuildBossArado);

		// The five player prefabs are made by name only. Unlike the wrecks below, no field keeps
		// them.
		Player("PlayerUS");
		Player("PlayerRUS");
		Player("PlayerUK");
		Player("PlayerFrench");
		Player("PlayerEndonesa");
		DeadUS = DeadPlane("DeadUS");
		DeadRUS = DeadPlane("DeadRUS");
		DeadUK = DeadPlane("DeadUK");
		DeadFrench = DeadPlane("DeadFrench");
		DeadKor = DeadPlane("DeadKor");

		// Box side per island kind: 20 for the small ones, 40 for the big ones and 60 for
		// IslandLand.
		Island1 = Island("Island1", 20f);
		Island2 = Island("Island2", 20f);
		Island3 = Island("Island3", 20f);
		IslandBig1 = Island("IslandBig1", 40f);
		IslandBig2 = Island("IslandBig2", 40f);
		IslandBig3 = Island("IslandBig3", 40f);
		IslandLand = Island("IslandLand", 60f);
		BigShip1 = Engine.Prefab("BigShip1", BuildBigShip);
	}

	// A child of parent at a local position, turned by yaw degrees about y.
	public static GameObject Child(GameObject parent, string name, float x, float y, float z, float yaw)
	{
		GameObject child = new GameObject(name);
		// With worldPositionStays false the child's transform stays relative to parent, so the
		// local values set next are offsets from the parent's origin.
		child.transform.SetParent(parent.transform, false);
		child.transform.localPosition = new Vector3(x, y, z);
		// Only yaw is set and pitch and roll stay 0. For example, yaw 180 makes the child face its
		// parent's -z.
		child.transform.localEulerAngles = new Vector3(0f, yaw, 0f);
		return child;
	}

	static GameObject Blank(string name)
	{
		// An empty builder, so the prefab is a bare named object with no components added.
		return Engine.Prefab(name, delegate(GameObject root) { });
	}

	/// <summary>
	/// Shared setup for every prefab that shots or pick-ups touch. It sets the tag other code tests
	/// and adds a sphere collider of the given radius. The behaviour T is added last, so it joins
	/// an object that already has its tag and collider, and it is returned for the caller to fill
	/// in.
	/// </summary>
	static T Trigger<T>(GameObject root, string tag, float radius) where T : Component
	{
		root.tag = tag;
		root.AddComponent<SphereCollider>().radius = radius;
		return root.AddComponent<T>();
	}

	static GameObject Shot<T>(string name, string tag, float speed) where T : Bullet
	{
		return Engine.Prefab(name, delegate(GameObject root) {
			// Shots have a hit radius of 0.3; the missiles below use 0.4.
			T shot = Trigger<T>(root, tag, 0.3f);
			shot.speed = speed;
			shot.explosion = SmallExplosion;
		});
	}

	static GameObject Laser(string name)
	{
		// The beam reaches as far as its z scale.
		return Engine.Prefab(name, delegate(GameObject root) {
			// Tagged as a player shot but, unlike Shot, given no collider of its own.
			root.tag = "PlayerBullet";
			// Thin on x and y (0.2) and 60 units long on z.
			root.transform.localScale = new Vector3(0.2f, 0.2f, 60f);
			root.AddComponent<PlayerLaser>().explosion = SmallExplosion;
		});
	}

	static void BuildPlayerMissile(GameObject root)
	{
		// Compared with a bullet it has a larger radius (0.4 against 0.3), half the speed (20
		// against 40) and the full Explosion instead of SmallExplosion.
		PlayerMissile missile = Trigger<PlayerMissile>(root, "PlayerBullet", 0.4f);
		missile.speed = 20f;
		missile.damping = 3f;
		missile.explosion = Explosion;
	}

	// The rocket: a root that EnemyMissile moves, with the missile itself as its child.
	static void BuildEnemyMissile(GameObject root)
	{
		// The child sits at the root's origin with no turn. Its tag, collider and EnemyMissile
		// component go on this child, so the root carries none of them.
		GameObject body = Child(root, "Missile", 0f, 0f, 0f, 0f);
		EnemyMissile missile = Trigger<EnemyMissile>(body, "EnemyBullet", 0.4f);
		missile.speed = 12f;
		missile.health = 10f;
		missile.explosion = Explosion;
		// Both explosions are set on the rocket: the full one and the small one.
		missile.smallExplosion = SmallExplosion;
		// The halo is parented to the body, not the root, so it follows the body.
		missile.halo = Child(body, "Halo", 0f, 0f, 0f, 0f);
	}

	static T PickUp<T>(GameObject root) where T : Reward
	{
		// Every reward uses the tag Powerup and a 0.5 sphere.
		return Trigger<T>(root, "Powerup", 0.5f);
	}

	static void BuildMegaBomb(GameObject root)
	{
		// Unlike the flare, the mega bomb gets no collider, only its tag and component (damage
		// 100, fadeSpeed 2).
		root.tag = "Consumables";
		MegaBomb bomb = root.AddComponent<MegaBomb>();
		bomb.damage = 100f;
		bomb.fadeSpeed = 2f;
	}

	// The flare's sphere grows with its scale (×750 over 2 s) to about 15 units.
	static void BuildFlareBomb(GameObject root)
	{
		Trigger<FlareBomb>(root, "Consumables", 0.02f);
	}

	/// <summary>
	/// Each call builds a new RewardSpawn, so no two prefabs share one, and replacing one (as the
	/// zeppelin does) leaves the others alone. The pool is the coin plus five buffs, the health
	/// pack among them. For example, regulars drop 1 coin with a 0.4 buff chance and most bosses
	/// drop 5 coins with a chance of 1.
	/// </summary>
	static RewardSpawn Rewards(int coins, float powerupProbability)
	{
		RewardSpawn rewards = new RewardSpawn();
		rewards.coins = new GameObject[]{Coin};
		rewards.buffs = new GameObject[]{BuffDoubleDamage, BuffHomingMissile, BuffInvincibility, BuffSpreadAttack, HealthPack};
		rewards.howManyCoins = coins;
		rewards.powerupProbability = powerupProbability;
		return rewards;
	}

	// Tag, collider and (kinematic) rigidbody of a plane that shots hit.
	static T EnemyBody<T>(GameObject root, float radius) where T : Enemy
	{
		T enemy = Trigger<T>(root, "Enemy", radius);
		Rigidbody body = root.AddComponent<Rigidbody>();
		// Kinematic and without gravity, so the body is moved by its script, not by physics.
		body.isKinematic = true;
		body.useGravity = false;
		enemy.explosion = Explosion;
		return enemy;
	}

	// The regular enemies' stats are set per wave from EnemyStats; these are those of wave 1.
	static T Regular<T>(GameObject root, float radius, float speed) where T : RegularEnemy
	{
		// Each kind passes its own radius and speed: the fighters use 1.5 and 8, the zeppelin 2.5
		// and 4. All regulars start with 12 health, 3 damage and one shot per attack every 1.5 s.
		T enemy = EnemyBody<T>(root, radius);
		enemy.speed = speed;
		enemy.health = 12f;
		enemy.damage = 3f;
		enemy.shootCooldown = 1.5f;
		enemy.attackInterval = 1.5f;
		enemy.shotsPerAttack = 1;
		enemy.muzzle = Muzzle;
		enemy.splash = Splash;
		enemy.bullet = EnemyBullet;
		// One coin and a 0.4 buff chance, unless the caller replaces this afterwards.
		enemy.rewards = Rewards(1, 0.4f);
		return enemy;
	}

	// EnemyPlane1 dives in from above and behind the player and turns to face it (-z).
	static void BuildEnemyPlane1(GameObject root)
	{
		EnemyFighter1 enemy = Regular<EnemyFighter1>(root, 1.5f, 8f);
		// Twin guns sit 0.6 to each side of the centre line and 1 unit forward.
		enemy.cannon1 = Child(root, "Cannon1", -0.6f, 0f, 1f, 0f);
		enemy.cannon2 = Child(root, "Cannon2", 0.6f, 0f, 1f, 0f);
		enemy.debris = Debris;
	}

	// EnemyPlane2 comes head-on from far ahead (spawned facing -z).
	static void BuildEnemyPlane2(GameObject root)
	{
		EnemyFighter2 enemy = Regular<EnemyFighter2>(root, 1.5f, 8f);
		enemy.cannon1 = Child(root, "Cannon1", -0.6f, 0f, 1f, 0f);
		enemy.cannon2 = Child(root, "Cannon2", 0.6f, 0f, 1f, 0f);
		// A third gun on the centre line, a little further forward (1.2).
		enemy.cannon3 = Child(root, "Cannon3", 0f, 0f, 1.2f, 0f);
		enemy.debris = Debris;
	}

	// EnemyPlane3 climbs past the player and flies away; its gun looks back at the player.
	static void BuildEnemyPlane3(GameObject root)
	{
		EnemyFighter3 enemy = Regular<EnemyFighter3>(root, 1.5f, 8f);
		// At z -1 with yaw 180, the gun sits on the tail and faces backward.
		enemy.cannon = Child(root, "TailGun", 0f, 0f, -1f, 180f);
		enemy.debris = Debris;
	}

	// The zeppelin crosses the play area sideways; its guns aim at the player.
	static void BuildEnemyZeppelin(GameObject root)
	{
		EnemyZeppelin enemy = Regular<EnemyZeppelin>(root, 2.5f, 4f);
		// Values set after Regular replace its defaults, so the zeppelin has 18 health instead of
		// 12.
		enemy.health = 18f;
		// The guns sit 1 unit below the centre and 1 unit to each side.
		enemy.cannon1 = Child(root, "Cannon1", -1f, -1f, 0f, 0f);
		enemy.cannon2 = Child(root, "Cannon2", 1f, -1f, 0f, 0f);
		enemy.burningEffect = BurningEffect;
		// The propeller is kept by no field and has only a MeshRenderer.
		Child(root, "propeller", 0f, 0f, -3f, 0f).AddComponent<MeshRenderer>();
		// Three coins and a 0.6 buff chance replace Regular's 1 and 0.4.
		enemy.rewards = Rewards(3, 0.6f);
	}

	// The turret of BossHorton and of the big ship; it is placed facing the player (-z).
	static void BuildBossTurret(GameObject root)
	{
		// Built on EnemyBody, not Regular, so none of the regular stats apply. It has 100 health,
		// 3 damage and its own rewards (2 coins, 0.5).
		BossTurret turret = EnemyBody<BossTurret>(root, 1.5f);
		turret.health = 100f;
		turret.damage = 3f;
		turret.cannon1 = Child(root, "Cannon1", -0.4f, 0f, 1f, 0f);
		turret.cannon2 = Child(root, "Cannon2", 0.4f, 0f, 1f, 0f);
		// The indicator sits 1 unit above the turret's centre.
		turret.indicator = Child(root, "Indicator", 0f, 1f, 0f, 0f);
		turret.bullet = EnemyBullet;
		turret.smoke = Smoke;
		turret.splash = Splash;
		turret.rewards = Rewards(2, 0.5f);
	}

	// The big ship's turret: it fires rockets at the play area.
	static void BuildShipTurret(GameObject root)
	{
		// Builds a full BossTurret first, then overrides it: 50 health instead of 100, rockets
		// instead of bullets, and one straight shot per attack every 4 s. EnemyMissile must
		// already be assigned when this runs.
		BuildBossTurret(root);
		BossTurret turret = root.GetComponent<BossTurret>();
		turret.health = 50f;
		turret.isRocket = true;
		turret.bullet = EnemyMissile;
		turret.straightShotsPerAttack = 1;
		turret.straightAttackInterval = 4f;
	}

	// Turret anchors (prefix1.., facing -z) in the order the boss fills them; a turret is named
	// after its anchor in capitals.
	static Transform[] TurretAnchors(GameObject root, string prefix, params Vector3[] points)
	{
		// Anchor names count from 1, so the prefix "turret" with four points gives turret1 to
		// turret4. Every anchor gets yaw 180.
		Transform[] anchors = new Transform[points.Length];
		for(int i = 0; i < points.Length; i++)
		{
			anchors[i] = Child(root, prefix + (i + 1), points[i].x, points[i].y, points[i].z, 180f).transform;
		}
		return anchors;
	}

	static void BuildBossHorton(GameObject root)
	{
		// BossHorton is added straight to the root. Unlike the other bosses, it gets no tag,
		// collider or rigidbody here.
		BossHorton boss = root.AddComponent<BossHorton>();
		boss.speed = 6f;
		boss.explosion = Explosion;
		boss.debris = Debris;
		boss.rewards = Rewards(5, 1f);
		boss.turret = BossTurret;
		// Four anchors at the root's height: an inner pair at x ±4 and an outer pair at x ±8.
		boss.turretPositions = TurretAnchors(root, "turret", new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, 0f),
			new Vector3(-8f, 0f, 0f), new Vector3(8f, 0f, 0f));
		// The boss uses two turrets against four anchors.
		boss.numberOfTurret = 2;
	}

	static void BuildBossKamikaze(GameObject root)
	{
		// A fast, fragile plane: speed 12, 6 health, 10 damage, and only a 0.1 buff chance.
		BossKamikaze plane = EnemyBody<BossKamikaze>(root, 1.2f);
		plane.speed = 12f;
		plane.health = 6f;
		plane.damage = 10f;
		plane.debris = Debris;
		plane.splash = Splash;
		plane.smoke = Smoke;
		plane.rewards = Rewards(1, 0.1f);
	}

	// Spawns the kamikaze planes in formations, far ahead of the player.
	static void BuildKamikazeController(GameObject root)
	{
		// The controller has no tag or collider. It holds the BossKamikaze prefab, with 0.5 s
		// between planes, 3 s between waves and at most 5 waves.
		KamikazeController controller = root.AddComponent<KamikazeController>();
		controller.kamikazePlane = BossKamikaze;
		controller.spawnInterval = 0.5f;
		controller.waveDelay = 3f;
		controller.maxWave = 5;
		controller.rewards = Rewards(5, 1f);
	}

	static void BuildBossArado(GameObject root)
	{
		// Boss stats: 300 health and speed 10. Guns fire every 0.5 s for 3 damage; rockets fire
		// every 2 s for 10 damage, with 3 rockets of ammo.
		BossArado boss = EnemyBody<BossArado>(root, 2.5f);
		boss.speed = 10f;
		boss.health = 300f;
		boss.damage = 3f;
		boss.rocketDamage = 10f;
		boss.rocketCooldown = 2f;
		boss.rocketAmmo = 3;
		boss.gunCooldown = 0.5f;
		// cannon1 is the rocket launcher, just under and ahead of the centre. Cannons 2 and 3 sit
		// 1.5 units to each side.
		boss.cannon1 = Child(root, "RocketLauncher", 0f, -0.5f, 1f, 0f);
		boss.cannon2 = Child(root, "Cannon2", -1.5f, 0f, 1.5f, 0f);
		boss.cannon3 = Child(root, "Cannon3", 1.5f, 0f, 1.5f, 0f);
		boss.muzzle = Muzzle;
		boss.rocket = EnemyMissile;
		boss.bullet = EnemyBullet;
		boss.smoke = Smoke;
		boss.splash = Splash;
		boss.debrisWing = DebrisWing;
		boss.debrisHead = DebrisHead;
		boss.rewards = Rewards(5, 1f);
	}

	// A player's plane: cannons 1-2 always, 3 the armory's extra gun, 4-7 the spread attack.
	static GameObject Player(string name)
	{
		return Engine.Prefab(name, delegate(GameObject root) {
			// A sphere of radius 1 tagged Player. The plane has 100 health, deals 6 damage per
			// shot with a shot every 0.25 s, and fires a 20-damage missile every 1 s.
			Player plane = Trigger<Player>(root, "Player", 1f);
			plane.speed = 10f;
			plane.explosion = Explosion;
			plane.health = 100f;
			plane.damage = 6f;
			plane.shootCooldown = 0.25f;
			plane.damageMissile = 20f;
			plane.missileCooldown = 1f;
			plane.regainHealthRate = 0.05f;
			plane.regainHealthAfter = 3f;
			plane.bullet = PlayerBullet;
			plane.bulletDouble = PlayerBulletDouble;
			plane.laser = PlayerLaser;
			plane.laserDouble = PlayerLaserDouble;
			plane.missile = PlayerMissile;
			plane.cannon1 = Child(root, "Cannon1", -0.8f, 0f, 1f, 0f);
			plane.cannon2 = Child(root, "Cannon2", 0.8f, 0f, 1f, 0f);
			plane.cannon3 = Child(root, "Cannon3", 0f, 0f, 1.2f, 0f);
			// The spread guns fan out in mirrored pairs: ±10 degrees at x ±1.2 and ±20 degrees at
			// x ±1.6. Each outer pair sits a little further back (z 0.8, then 0.6).
			plane.cannon4 = Child(root, "Cannon4", -1.2f, 0f, 0.8f, -10f);
			plane.cannon5 = Child(root, "Cannon5", 1.2f, 0f, 0.8f, 10f);
			plane.cannon6 = Child(root, "Cannon6", -1.6f, 0f, 0.6f, -20f);
			plane.cannon7 = Child(root, "Cannon7", 1.6f, 0f, 0.6f, 20f);
			// ForceField and Magnet both sit at the plane's centre. The magnet's sphere keeps its
			// default radius.
			plane.forceField = Child(root, "ForceField", 0f, 0f, 0f, 0f);
			plane.forceField.AddComponent<MeshRenderer>();
			plane.magnet = Child(root, "Magnet", 0f, 0f, 0f, 0f);
			plane.magnet.AddComponent<SphereCollider>();
			plane.magnet.AddComponent<Magnet>();
			// LaserSight is kept by no field and sits 2 units ahead of the plane.
			Child(root, "LaserSight", 0f, 0f, 2f, 0f);
			plane.splash = Splash;
			plane.crosshair = Crosshair;
			plane.flareBomb = FlareBomb;
			plane.megaBomb = MegaBomb;
			plane.muzzle = Muzzle;
		});
	}

	// The wreck shown on the End screen.
	static GameObject DeadPlane(string name)
	{
		return Engine.Prefab(name, delegate(GameObject root) {
			// This is set as a world position. It puts the wreck 22 units ahead of the End camera
			// at (0, 1, -12) and 3 units below it.
			root.transform.position = new Vector3(0f, -2f, 10f);
		});
	}

	// An island: terrain that MoveTerrain carries toward the player, far below it.
	static GameObject Island(string name, float size)
	{
		return Engine.Prefab(name, delegate(GameObject root) {
			root.tag = "Terrain";
			BoxCollider box = root.AddComponent<BoxCollider>();
			// Square on x and z and 2 high, so Island1 is 20×2×20 and IslandLand is 60×2×60.
			box.size = new Vector3(size, 2f, size);
			// MoveTerrain is handed this same box.
			root.AddComponent<MoveTerrain>().box = box;
		});
	}

	// The big ship: carried like an island, with rocket turrets on deck.
	static void BuildBigShip(GameObject root)
	{
		// Same setup as Island, but with a long box: 8 wide, 4 high and 40 long on z.
		root.tag = "Terrain";
		BoxCollider box = root.AddComponent<BoxCollider>();
		box.size = new Vector3(8f, 4f, 40f);
		root.AddComponent<MoveTerrain>().box = box;
		// The ship is both terrain and boss, since BossShip sits beside MoveTerrain on the same
		// root.
		BossShip ship = root.AddComponent<BossShip>();
		ship.explosion = Explosion;
		ship.debris = Debris;
		ship.rewards = Rewards(5, 1f);
		ship.turret = ShipTurret;
		// Two anchors on the centre line, 10 units fore and aft, named shipturret1 and
		// shipturret2. At y 2.5 they sit half a unit above the box's top, whose half-height is 2.
		ship.turretPositions = TurretAnchors(root, "shipturret", new Vector3(0f, 2.5f, -10f), new Vector3(0f, 2.5f, 10f));
		ship.numberOfTurret = 2;
		ship.attackType = 1;
	}
}
