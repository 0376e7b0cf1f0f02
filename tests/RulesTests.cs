// The rules under the game's flow: the state machine, the waves past the defined ones, the
// score's events, the banners' queue, the Horton's and the tail gun's rules and the tally's rank text.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test isolates one rule: the state machine runs against a bare client with logging states,
/// while the wave, Horton, tail gun and tally tests load real scenes and step frames. Private
/// statics of the spawn state are read by reflection through SpawnStatic. Broadcasts are counted
/// with GameTest's Count helpers, registered before the action they count.
/// </summary>
public class RulesTests : GameTest
{
	/// <summary>
	/// Minimal machine client; log records each state's prepare and done calls in order.
	/// </summary>
	class Client : ITFSMClient
	{
		public List<string> log = new List<string>();
		public TFSMState CurrentState { get; set; }
		public TFSMState PreviousState { get; set; }
	}

	/// <summary>
	/// Its logic returns null, which keeps the state: a second Execute while in Second logs
	/// nothing.
	/// </summary>
	class Logged : TFSMState
	{
		public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
		public override void PrepareToExecute(ITFSMClient obj) { ((Client)obj).log.Add("prepare " + GetType().Name); }
		public override void ExecutionDone(ITFSMClient obj) { ((Client)obj).log.Add("done " + GetType().Name); }
	}

	class First : Logged
	{
		public override Type ExecuteStateLogic(ITFSMClient obj) { return typeof(Second); }
	}

	class Second : Logged {}
	/// <summary>
	/// Never registered, so a switch to it must be ignored.
	/// </summary>
	class Unregistered : Logged {}

	[Fact]
	public void StateMachineIgnoresAnUnregisteredState()
	{
		Client client = new Client();
		// States are registered per client type, here Client.
		TFSM.Instance.RegisterState<First>(typeof(Client));
		TFSM.Instance.SetState(client, typeof(First));
		TFSM.Instance.SetState(client, typeof(Unregistered));

		Assert.IsType<First>(client.CurrentState);
		// No "done First" either: the ignored switch does not even leave the current state.
		Assert.Equal(new string[]{"prepare First"}, client.log);
	}

	[Fact]
	public void StateMachineMovesToTheStateTheLogicReturns()
	{
		Client client = new Client();
		TFSM.Instance.RegisterState<First>(typeof(Client));
		TFSM.Instance.RegisterState<Second>(typeof(Client));
		TFSM.Instance.SetState(client, typeof(First));
		TFSM.Instance.Execute(client);
		TFSM.Instance.Execute(client);

		// The first Execute moves First to Second; the second Execute, in Second, returns null and
		// adds no entry.
		Assert.Equal(new string[]{"prepare First", "done First", "prepare Second"}, client.log);
		Assert.IsType<First>(client.PreviousState);
	}

	[Fact]
	public void WavesPastTheDefinedOnesGrowTenPercentAndKeepTheLastCounts()
	{
		LevelInfo info = StartGame();
		RunGameTime(3.5f);
		EnemyStats stats = info.enemyData;
		// Index of the last defined wave; the waves after it are the extrapolated ones.
		int last = stats.definedWave - 1;
		info.scoreData.wave = last;
		// The last defined wave, then two past it.
		for(int i = 0; i < 3; i++)
			TFSM.Instance.SetState(info, typeof(LevelInfo.RegularEnemySpawn));

		RegularEnemy plane3 = stats.regularEnemies[2].GetComponent<RegularEnemy>();
		// Health and damage grow by 10% per wave past the last defined one, so a health of 100
		// there becomes 121 two waves on; fire rate and spawn counts stay at the last wave's
		// values.
		float[] expected = {stats.enemyHealth[last, 2] * 1.10f * 1.10f, stats.baseDamage[last, 2] * 1.10f * 1.10f,
			stats.rateOfFire[last, 2], stats.enemyPerSpawn[last, 2], stats.spawnRate[last, 3]};
		float[] actual = {plane3.health, plane3.damage, plane3.shootCooldown,
			SpawnStatic<int[]>("enemyPerSpawnPerWave")[2], SpawnStatic<float[]>("spawnRatesPerWave")[3]};
		Assert.Equal(expected, actual, new FloatNear(0.0001f));
	}

	static T SpawnStatic<T>(string name)
	{
		// If the field is renamed, GetField returns null and the test throws instead of comparing.
		return (T)typeof(LevelInfo.RegularEnemySpawn).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	[Fact]
	public void ScoreTellsTheNewWaveAndTheNewGoldTotal()
	{
		CurrentScore score = new GameObject("Score").AddComponent<CurrentScore>();
		score.wave = 4;
		score.gold = 200;
		int wave = 0, gold = 0;
		Messenger.AddListener<int>("WaveChange", delegate(int w) { wave = w; });
		Messenger.AddListener<int>("ReceiveGold", delegate(int g) { gold = g; });
		score.IncrementWave();
		score.UpdateGold(50);

		// Listeners get the new totals, 4 + 1 and 200 + 50, not the increments.
		Assert.Equal(new int[]{5, 250}, new int[]{wave, gold});
	}

	[Fact]
	public void SecondWarningWaitsUntilTheFirstHasFinished()
	{
		WarningSplash warnings = new GameObject("Warnings").AddComponent<WarningSplash>();
		// The signs start inactive; banner n uses signs[n - 1], as the asserts show.
		warnings.signs = new GameObject[8];
		for(int i = 0; i < warnings.signs.Length; i++)
		{
			warnings.signs[i] = new GameObject("Sign" + (i + 1));
			warnings.signs[i].SetActive(false);
		}
		Func<int> finished = Count("WarningFinish");
		// Banners 4 to 7 take 1 s in, 0.5 s held, 1 s out.
		warnings.StartMessage(4);
		warnings.StartMessage(5);

		RunGameTime(2f);
		// At 2 s the first banner (2.5 s in all) still shows and the second waits.
		Assert.Equal(new bool[]{true, false}, new bool[]{warnings.signs[3].activeSelf, warnings.signs[4].activeSelf});
		RunGameTime(1f);
		// By 3 s the first has finished once and the second has taken its place.
		Assert.Equal(new object[]{false, true, 1}, new object[]{warnings.signs[3].activeSelf, warnings.signs[4].activeSelf, finished()});
	}

	[Fact]
	public void LeavingTheGameDropsTheListenersOfItsStates()
	{
		StartGame();
		BossHorton horton = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.BossHorton)).GetComponent<BossHorton>();
		// Ten seconds bring the Horton into its Alive state, whose listeners the reload must drop.
		RunGameTime(10f);
		Type alive = horton.CurrentState.GetType();
		Load("End");
		Load("Game");
		RunGameTime(1f);
		// After the reload this broadcast must not reach the destroyed Horton's state; an
		// exception from it would fail the test.
		Messenger.Broadcast<GameObject>("BossPartDie", new GameObject("BossKamikaze(Clone)"));

		Assert.Equal(typeof(BossHorton.Alive), alive);
	}

	[Fact]
	public void HortonFallsWithItsOwnTurretsAndNotAShips()
	{
		StartGame();
		BossHorton horton = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.BossHorton)).GetComponent<BossHorton>();
		// Placed apart from the Horton so both bosses exist at once.
		BossShip ship = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.BigShip1, new Vector3(0f, -10f, 100f), Quaternion.identity)).GetComponent<BossShip>();
		RunGameTime(10f);
		Func<int> died = Count<GameObject>("BossDie");
		ship.turrets[0].GetComponent<BossTurret>().UpdateHealth(-1000f);
		int afterShip = died();
		foreach(GameObject turret in horton.turrets)
			turret.GetComponent<BossTurret>().UpdateHealth(-1000f);

		// The ship's turret kill gives no BossDie; destroying all the Horton's own turrets gives
		// exactly one.
		Assert.Equal(new int[]{0, 1}, new int[]{afterShip, died()});
	}

	[Fact]
	public void TailGunSweepsAcrossYawZeroWithinItsLimits()
	{
		StartGame();
		RunGameTime(3.5f);
		EnemyFighter3 fighter = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.EnemyPlane3, new Vector3(0f, -5f, -4f), Quaternion.identity)).GetComponent<EnemyFighter3>();
		// Starting from yaw 0, with a short cooldown and 100 shots, so the gun keeps sweeping
		// through all 300 frames.
		fighter.cannon.transform.eulerAngles = Vector3.zero;
		fighter.shootCooldown = 0.1f;
		fighter.shotsPerAttack = 100;
		float left = 0f, right = 0f;
		// The check then accepts extremes within 2.6 of 27.5, that is 24.9 to 30.1 degrees each
		// way, covering a stop at 25 or one step on at 30.
		for(int frame = 0; frame < 300; frame++)
		{
			Engine.Step();
			float yaw = fighter.cannon.transform.eulerAngles.y;
			// Euler yaw comes as 0 to 360; values past 180 become negative, so 350 reads as -10.
			yaw = (yaw > 180f) ? yaw - 360f : yaw;
			left = Math.Min(left, yaw);
			right = Math.Max(right, yaw);
		}

		// A sweep of 25 degrees each way, which may run on by one 5 degree step.
		Assert.Equal(new float[]{-27.5f, 27.5f}, new float[]{left, right}, new FloatNear(2.6f));
	}

	[Theory]
	[InlineData(10, 2, "Rank promoted to Sergeant")]
	[InlineData(10, 3, "5 more medals to rank up !")]
	[InlineData(220, 11, "You have no life !")]
	public void TallyShowsThePromotionOrTheMedalsStillNeeded(int medals, int rank, string text)
	{
		Load("MainMenu");
		PlayerRecords records = GameObject.FindGameObjectWithTag("Saved Game").GetComponent<PlayerRecords>();
		// Set on the menu's save object before End is loaded, so the tally reads these records.
		records.totalMedals = medals;
		records.playerRank = rank;
		Load("End");
		GameOverController tally = Engine.Find("GameOver").GetComponent<GameOverController>();
		// Entering SlamRank directly shows the rank labels without waiting for the tally's earlier
		// states.
		TFSM.Instance.SetState(tally, typeof(GameOverController.SlamRank));

		// Title and rank are joined by a space and the progression appended; Trim removes the
		// stray space when labels are empty.
		Assert.Equal(text, (tally.lblRankTitle.text + " " + tally.lblRank.text + tally.lblRankProgession.text).Trim());
	}
}
