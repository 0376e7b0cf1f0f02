// The missions' counting and accomplishment, and MissionsController's choice of missions and reward.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a mission or a MissionsController by hand, feeds it the Messenger events or
/// score calls it listens to, and reads the outcome from the mission names collected by the
/// constructor's listener. Missions that read the level share a LevelInfo from Level, whose
/// GameObject stays inactive. Controller tests set the SavedMissions arrays before
/// InitializeMissions, then check the chosen indices and, through Enabled, which entries of its
/// missions list are switched on.
/// </summary>
public class MissionTests : GameTest
{
	/// <summary>
	/// Names of accomplished missions in broadcast order; a mission reported twice would appear
	/// twice, which the Assert.Single checks rule out.
	/// </summary>
	List<string> accomplished = new List<string>();

	public MissionTests()
	{
		// Added in the constructor body, after GameTest's constructor has emptied the Messenger,
		// so this listener survives into the test.
		Messenger.AddListener<Mission>("MissionAccomplished", delegate(Mission m) { accomplished.Add(m.name); });
	}

	// The level's objects that the missions read; never enabled, as its OnDisable would empty the
	// Messenger.
	static LevelInfo Level(string pilot)
	{
		GameObject controller = new GameObject("GameController");
		controller.SetActive(false);
		LevelInfo info = controller.AddComponent<LevelInfo>();
		info.scoreData = new GameObject("Score").AddComponent<CurrentScore>();
		// The player object is named after the pilot prefab plus "(Clone)"; the pilot test relies
		// on this, where a PlayerRUS clone lets only the Russian mission count waves.
		info.playerObject = new GameObject(pilot + "(Clone)");
		info.missionsData = new GameObject("SavedGame").AddComponent<SavedMissions>();
		return info;
	}

	/// <summary>
	/// Each call broadcasts "EnemyDie" count times, each with a new object named like a spawned
	/// first enemy plane.
	/// </summary>
	static void Kill(int count)
	{
		for(int i = 0; i < count; i++)
			Messenger.Broadcast<GameObject>("EnemyDie", new GameObject("EnemyPlane1(Clone)"));
	}

	[Fact]
	public void KillCounterIsAccomplishedAtItsLevelsTarget()
	{
		Destroyer mission = new Destroyer();
		mission.levelAchieved = 1;
		mission.Enable();

		// At level 1 the test expects a target of 25 kills: 24 leave the list empty and the 25th
		// accomplishes the mission once.
		Kill(24);
		Assert.Empty(accomplished);
		Kill(1);
		Assert.Single(accomplished);
	}

	[Fact]
	public void TimedKillsCountOnlyWithinTheInterval()
	{
		TimedDestroy mission = new TimedDestroy();
		mission.Enable();
		Engine.Step();

		// Three kills within 5 s: the two before the pause do not make it.
		Kill(2);
		RunGameTime(6f);
		Kill(2);
		Assert.Empty(accomplished);
		// This is the third kill inside the 5 s window, counting the two made after the 6 s pause.
		Kill(1);
		Assert.Single(accomplished);
	}

	[Fact]
	public void NoCoinMissionStartsItsTimeAgainAtEachCoin()
	{
		WhoNeedsMoney mission = new WhoNeedsMoney();
		mission.Enable();

		RunGameTime(20f);
		Messenger.Broadcast<int>("ReceiveGold", 10);
		// The coin at 20 s restarts the clock, so at 40 s only 20 coin-free seconds count; 11 more
		// make 31, so the target lies above 20 s and at most 31 s.
		RunGameTime(20f);
		Assert.Empty(accomplished);
		RunGameTime(11f);
		Assert.NotEmpty(accomplished);
	}

	[Fact]
	public void GoldMissionCountsTheGoldSinceItStarted()
	{
		LevelInfo info = Level("PlayerUS");
		info.scoreData.gold = 300;
		GreedIsGood mission = new GreedIsGood();
		mission.levelData = info;
		mission.Enable();

		// Gold was 300 before Enable, so 450 gained is not enough while the total of 750 would be;
		// 50 more makes 500 gained.
		info.scoreData.UpdateGold(450);
		Assert.Empty(accomplished);
		info.scoreData.UpdateGold(50);
		Assert.Single(accomplished);
	}

	[Fact]
	public void PilotMissionCountsOnlyItsPilotsWaves()
	{
		LevelInfo info = Level("PlayerRUS");
		// Both pilot missions listen to the same score, but the player object is PlayerRUS.
		foreach(Mission mission in new Mission[]{new USSpecialist(), new RUSSpecialist()})
		{
			mission.levelData = info;
			mission.Enable();
		}

		// From wave 1, three waves more.
		for(int i = 0; i < 3; i++)
			info.scoreData.IncrementWave();
		Assert.Empty(accomplished);
		info.scoreData.IncrementWave();
		// The exact list proves the US mission never fired for the Russian pilot's waves.
		Assert.Equal(new string[]{"Russian Specialist"}, accomplished);
	}

	[Fact]
	public void TurretBlasterCountsTurretsOnlyOnceAHortonIsThere()
	{
		TurretBlaster mission = new TurretBlaster();
		mission.Enable();

		// A ship's turret before any Horton, then the one turret of a Horton.
		Messenger.Broadcast<GameObject>("BossPartDie", new GameObject("SHIPTURRET"));
		BossHorton horton = new GameObject("BossHorton(Clone)").AddComponent<BossHorton>();
		horton.numberOfTurret = 1;
		Messenger.Broadcast<GameObject>("BossSpawn", horton.gameObject);
		Messenger.Broadcast<GameObject>("BossPartDie", new GameObject("TURRET1"));
		// The ship turret broadcast before the Horton spawned added nothing; the one Horton turret
		// was enough.
		Assert.Single(accomplished);
	}

	[Fact]
	public void ControllerKeepsCurrentMissionsAndSkipsCompletedOnes()
	{
		LevelInfo info = Level("PlayerUS");
		SavedMissions saved = info.missionsData;
		// Missions 0 and 2 are done, slot 1 is empty (-1) and slot 2 holds completed mission 0.
		saved.completedMissions[0] = saved.completedMissions[2] = true;
		saved.currentMissions = new int[]{5, -1, 0};
		info.gameObject.AddComponent<MissionsController>().InitializeMissions();

		// Slot 0 keeps 5; slot 1 gets 1, the first mission neither completed nor in use; slot 2
		// skips 0, 1 and 2 and gets 3.
		Assert.Equal(new int[]{5, 1, 3}, saved.currentMissions);
		Assert.Equal(new int[]{1, 3, 5}, Enabled(saved));
	}

	[Fact]
	public void ControllerLeavesAPlaceEmptyWhenNoMissionIsLeft()
	{
		LevelInfo info = Level("PlayerUS");
		SavedMissions saved = info.missionsData;
		for(int i = 0; i < saved.completedMissions.Length; i++)
			saved.completedMissions[i] = (i != 7);
		info.gameObject.AddComponent<MissionsController>().InitializeMissions();

		// The single remaining mission fills slot 0 and is not repeated, so slots 1 and 2 stay -1.
		Assert.Equal(new int[]{7, -1, -1}, saved.currentMissions);
	}

	[Fact]
	public void AccomplishedMissionGivesItsMedalsGoldAndTheNextMission()
	{
		LevelInfo info = Level("PlayerUS");
		SavedMissions saved = info.missionsData;
		// A three-medal mission at its last level.
		saved.currentMissions = new int[]{0, 32, 1};
		// Progress 2 is this mission's last level.
		saved.missionsProgress[32] = 2;
		info.gameObject.AddComponent<MissionsController>().InitializeMissions();

		Mission mission = (Mission)saved.missions[32];
		Messenger.Broadcast<Mission>("MissionAccomplished", mission);
		// The second broadcast of the same mission must add nothing to medals, gold or the
		// completed count.
		Messenger.Broadcast<Mission>("MissionAccomplished", mission);

		CurrentScore score = info.scoreData;
		// Slot 1 moves from 32 to 33 in place while slots 0 and 2 are unchanged.
		Assert.Equal(new int[]{3, 300, 1, 0, 33, 1}, new int[]{score.medals, score.gold, score.missionsCompleted,
			saved.currentMissions[0], saved.currentMissions[1], saved.currentMissions[2]});
		Assert.Equal(new object[]{true, new int[]{0, 1, 33}}, new object[]{saved.completedMissions[32], Enabled(saved)});
	}

	/// <summary>
	/// Indices into saved.missions whose enabled flag is set, in ascending order.
	/// </summary>
	static int[] Enabled(SavedMissions saved)
	{
		List<int> enabled = new List<int>();
		for(int i = 0; i < saved.missions.Count; i++)
		{
			if(((Mission)saved.missions[i]).enabled)
				enabled.Add(i);
		}
		return enabled.ToArray();
	}
}
