// The 23 jobs of shared/JOBS.md, one test each, played as the start plays them: its scenes, the
// lines a player types (Program.Command) and what the player then sees on the objects and labels.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The helpers read the scene through Engine.Find and tags at the moment they are called, so a test
/// must let game time pass (wait lines, Until, Chase) before checking anything that a frame has to
/// produce.
/// </summary>
public class JobTests : GameTest
{
	// The save of a player who has seen the tutorial and bought nothing, as ES2 writes it (key=text).
	static readonly string[] Options = {"optionMusic=true", "optionSound=true", "optionVibrate=true",
		"calibration=-0.6", "invertControl=false", "skipTutorial=true", "firstTimer=false"};
	/// <summary>
	/// Every armory list starts all false or zero, with only the first pilot unlocked; Fly writes
	/// its own lines after these, so a test changes a key by passing it again, as the bomb test
	/// does with consumablesAmount.
	/// </summary>
	static readonly string[] Armory = {"itemBought=false,false,false,false,false,false,false",
		"itemEquipped=false,false,false,false,false,false,false", "consumablesAmount=0,0,0",
		"consumablesEquipped=0", "playerGold=0", "pilotUnlocked=true,false,false,false,false"};

	static void Save(params string[] values)
	{
		foreach(string value in values)
		{
			// Splits at the first '=' only, so a value may itself hold '='; a line with no '='
			// gives -1 and Substring throws. "playerGold=0" becomes key "playerGold.sav" with text
			// "0".
			int equals = value.IndexOf('=');
			PlayerPrefs.SetString(value.Substring(0, equals) + ".sav", value.Substring(equals + 1));
		}
	}

	static void Type(params string[] lines)
	{
		// Each line goes to Program.Command in the given order, and nothing here steps the engine
		// between lines, so any time that passes comes from the lines themselves.
		foreach(string line in lines)
			Program.Command(line);
	}

	static bool Shown(string name)
	{
		GameObject target = Engine.Find(name);
		// A name no object has gives false instead of failing, and an object under an inactive
		// parent also counts as not shown.
		return target != null && target.activeInHierarchy;
	}

	static string Text(string name)
	{
		// Unlike Shown, this fails with an exception when no object has the name, so a missing
		// label stops the test at once.
		return Engine.Find(name).GetComponent<UILabel>().text;
	}

	static float Bar(string name)
	{
		return Engine.Find(name).GetComponent<UIProgressBar>().value;
	}

	static int Clones(string name)
	{
		// Counts exact names over all objects, so clones are matched with their "(Clone)" suffix,
		// as in "PlayerLaser(Clone)".
		return Engine.Objects.Count(delegate(GameObject o) { return o.name == name; });
	}

	int Printed(string line)
	{
		// Counts whole output lines equal to the text after trimming: a line printed twice counts
		// 2, and a longer line that only contains it counts 0.
		return output.ToString().Split('\n').Count(delegate(string l) { return l.Trim() == line; });
	}

	// Frames until done, for at most that many seconds of game time.
	static bool Until(Func<bool> done, float seconds)
	{
		// The condition is tested before each step and once more at the end, so a step that makes
		// it true just at the limit still returns true; starting at time 4 with 20 seconds,
		// stepping stops once Time.time reaches 24.
		float end = Time.time + seconds;
		while(!done() && Time.time < end)
			Engine.Step();
		return done();
	}

	// The menu with the save, then the Game scene: the plane's fly-in is over and wave 1 begins.
	static LevelInfo Fly(params string[] save)
	{
		// Options and Armory go first so that the lines passed in overwrite their keys.
		Save(Options);
		Save(Armory);
		Save(save);
		Load("MainMenu");
		Type("load Game", "wait 3.5");
		// The LevelInfo on the object tagged GameController is how tests reach playerData and
		// scoreData.
		return GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>();
	}

	// The enemy nearest to the plane, across the screen.
	static GameObject Nearest()
	{
		Vector3 plane = GameObject.FindGameObjectWithTag("Player").transform.position;
		// Distance is |dx| + |dy| in the screen plane; z, the depth ahead, is ignored. With no
		// enemies FirstOrDefault gives null.
		return GameObject.FindGameObjectsWithTag("Enemy").OrderBy(delegate(GameObject enemy) {
			return Math.Abs(enemy.transform.position.x - plane.x) + Math.Abs(enemy.transform.position.y - plane.y); }).FirstOrDefault();
	}

	// Steers the plane with the stick under the nearest enemy, frame by frame, until done.
	static bool Chase(float seconds, Func<bool> done)
	{
		Transform plane = GameObject.FindGameObjectWithTag("Player").transform;
		float end = Time.time + seconds;
		while(!done() && Time.time < end)
		{
			GameObject target = Nearest();
			// Uses the object's bool conversion, so a missing or destroyed enemy means no stick
			// line is typed for this frame.
			if(target)
			{
				Vector3 offset = target.transform.position - plane.position;
				// Each axis is clamped to the stick's range -1..1 and formatted with the invariant
				// culture so the decimal mark is '.'; an enemy 3 to the right and 0.4 below gives
				// "stick 1 -0.4".
				Type(string.Format(System.Globalization.CultureInfo.InvariantCulture, "stick {0} {1}",
					Mathf.Clamp(offset.x, -1f, 1f), Mathf.Clamp(offset.y, -1f, 1f)));
			}
			// One engine step per stick line, so the aim follows the moving enemy frame by frame.
			Engine.Step();
		}
		return done();
	}

	// The plane takes a hit: an enemy bullet fired at it from just ahead.
	static void Hit(float damage)
	{
		Transform plane = GameObject.FindGameObjectWithTag("Player").transform;
		// Placed 3 units ahead along world z and turned 180° about y, so it faces back toward the
		// plane.
		GameObject shot = (GameObject)UnityEngine.Object.Instantiate(Prefabs.EnemyBullet,
			plane.position + Vector3.forward * 3f, Quaternion.Euler(0f, 180f, 0f));
		// Damage is set on the clone that Instantiate returned, not on the prefab.
		shot.GetComponent<Bullet>().damage = damage;
		Type("wait 0.2");
	}

	// The game started again on the same phone, over the same save file.
	static void NextRun()
	{
		NewRun();
		PlayerPrefs.path = PlayerPrefs.path;
		Load("MainMenu");
	}

	// ---------------------------------------------------------------- Main menu

	[Fact]
	public void MusicCheckboxMutesTheMusic()
	{
		Load("MainMenu");
		Type("click Options", "click Music");

		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		// Both the category volume and the toggle are checked, so the audio and the checkbox must
		// agree.
		Assert.False(Engine.Find("Music").GetComponent<UIToggle>().value);
	}

	[Fact]
	public void SoundCheckboxMutesTheSoundEffects()
	{
		Load("MainMenu");
		Type("click Options", "click SoundFX");

		// Music stays at 1, showing that the click touched only the SoundFX category.
		Assert.Equal(new float[]{0f, 1f}, new float[]{AudioController.GetCategoryVolume("SoundFX"), AudioController.GetCategoryVolume("Music")});
	}

	[Fact]
	public void HitsVibrateOnlyWhileVibrationIsOn()
	{
		Fly();
		Hit(5f);
		// Vibration is switched off between the two hits, through the menu and a fresh load of
		// Game.
		Type("load MainMenu", "click Options", "click Vibration", "load Game", "wait 3.5");
		Hit(5f);

		// Exactly one vibrate line means the second hit, made with vibration off, printed none.
		Assert.Equal(1, Printed("Handheld.Vibrate"));
	}

	[Fact]
	public void InvertedControlTurnsTheStickOver()
	{
		Save(Options);
		Load("MainMenu");
		// Stick 0 1 pushes up; with Invert on, the plane must be below y = -1 after half a second.
		Type("click Options", "click Invert", "load Game", "wait 3.5", "stick 0 1", "wait 0.5");

		Assert.True(GameObject.FindGameObjectWithTag("Player").transform.position.y < -1f);
	}

	[Fact]
	public void ControlChoiceDescribesItAndHyperModeWaitsForRankFive()
	{
		Load("MainMenu");
		Type("click Advanced", "click Hyper");

		// Only the start of the description is checked, so the rest of its text may change freely.
		Assert.StartsWith("Try to become a PRO Pilot", Text("ControllerDesc"));
		Assert.False(Shown("Go"));
	}

	[Fact]
	public void PilotPageUnlocksAnAffordablePilotAndTheChosenOneFlies()
	{
		Save(Options);
		Save(Armory);
		Save("playerGold=2500");
		Load("MainMenu");
		Type("click PilotSali");
		// Sali's state is read before Liem is bought: her price of 3000 is more than the 2500
		// gold, so neither Unlock nor Choose shows.
		object[] sali = {Text("PilotPrice"), Shown("PilotUnlock"), Shown("PilotChoose")};
		Type("click PilotLiem", "click PilotUnlock");
		object[] liem = {Text("PilotGold"), Shown("PilotLocked1"), Shown("PilotUnlock"), Shown("PilotChoose")};
		Type("click PilotChoose", "load Game", "wait 0.1");

		Assert.Equal(new object[]{"3000", false, false}, sali);
		// Gold falls from 2500 to 500, so unlocking Liem cost 2000, and then only Choose is
		// offered.
		Assert.Equal(new object[]{"500", false, false, true}, liem);
		Assert.Equal("true,true,false,false,false", PlayerPrefs.GetString("pilotUnlocked.sav"));
		// One PlayerRUS clone and no PlayerUS clone: the chosen pilot decides which plane prefab
		// flies.
		Assert.Equal(new int[]{1, 0}, new int[]{Clones("PlayerRUS(Clone)"), Clones("PlayerUS(Clone)")});
	}

	[Fact]
	public void EnemyPanelShowsTheChosenEnemysStarsAndLabel()
	{
		Load("MainMenu");
		Type("click Enemy4");

		Assert.Equal(new bool[]{true, false, true, false}, new bool[]{Shown("ArmorStar5"), Shown("SpeedStar2"), Shown("EnemyLabel4"), Shown("EnemyLabel1")});
	}

	[Fact]
	public void PagesSlideOutAndBackAndTheGalleryStopsAtItsEnd()
	{
		Load("MainMenu");
		// Each page click gets 1.2 s so its slide ends before the next click; the gallery then
		// gets three Next clicks and one Prev.
		Type("click BtnArmory", "wait 1.2", "click BtnRecords", "wait 1.2", "click GalleryNext", "click GalleryNext", "click GalleryNext", "click GalleryPrev");

		Assert.Equal(new Vector3[]{new Vector3(-20f, 0f, 0f), new Vector3(0f, 1f, 0f)},
			new Vector3[]{Engine.Find("ArmoryPanel").transform.position, Engine.Find("RecordsPanel").transform.position});
		// Because Next stops at the gallery's end, the extra Next clicks are lost, and one Prev
		// leaves Item1Photo shown and Item2Photo hidden.
		Assert.Equal(new bool[]{true, false}, new bool[]{Shown("Item1Photo"), Shown("Item2Photo")});
	}

	[Fact]
	public void OptionsPageOpensAndIsSavedWhenDone()
	{
		Load("MainMenu");
		Type("click Options");
		bool opened = Shown("OptionsPage");
		Type("click OptionsDone");

		Assert.Equal(new bool[]{true, false}, new bool[]{opened, Shown("OptionsPage")});
		// The save file is read directly, not a label, so the options must have been written when
		// Done was clicked.
		Assert.Equal("false", PlayerPrefs.GetString("skipTutorial.sav"));
	}

	// ---------------------------------------------------------------- Loading

	[Fact]
	public void LoadingScreenHoldsTheGameUntilATap()
	{
		Load("MainMenu");
		// At 0.06 s the loading text is read; the second read, 0.3 s later, finds loading over and
		// the game held.
		Type("click Go", "wait 0.06");
		string loading = Text("LoadingText");
		Type("wait 0.3");
		object[] loaded = {Text("LoadingText"), Shown("Pause"), Time.timeScale < 0.001f};
		Type("fire down", "wait 0.1", "fire up");

		Assert.Equal(new object[]{"Refueling plane..", "TAP ANYWHERE TO CONTINUE", false, true}, new object[]{loading, loaded[0], loaded[1], loaded[2]});
		// After the tap (fire down, then up), the Loader object is gone, Pause shows, and time
		// runs at 1 again.
		Assert.Equal(new object[]{null, true, 1f}, new object[]{Engine.Find("Loader"), Shown("Pause"), Time.timeScale});
	}

	// ---------------------------------------------------------------- Game

	[Fact]
	public void FlyInRefillsHealthThenTheTutorialLeadsToTheFirstWave()
	{
		Load("MainMenu");
		Type("load Game", "wait 1.5");
		float health = Bar("HealthBar");
		// With no Options saved, the tutorial plays; each wait covers one tutorial step before its
		// button is clicked.
		Type("wait 3", "click TutorialJoypad", "wait 5.5", "click TutorialShootJoypad", "wait 6.5", "click TutorialComplete", "wait 0.5");

		// Read at 1.5 s, in the middle of the fly-in, so the bar is checked to lie between 0.3 and
		// 0.7, not full.
		Assert.InRange(health, 0.3f, 0.7f);
		Assert.Equal("1", Text("WaveText"));
	}

	[Fact]
	public void StickMovesThePlaneToItsLimitAndFireShootsTheEquippedLaserFromThreeCannons()
	{
		// The fourth and sixth items (indexes 3 and 5) are bought and equipped; the asserts show
		// the laser fires three at a time and no plain bullets.
		Fly("itemBought=false,false,false,true,false,true,false", "itemEquipped=false,false,false,true,false,true,false");
		Type("stick 1 0", "wait 1", "press FireButton", "wait 0.2");

		// One second of full right stick leaves the plane at its limit; the float compare needs
		// exactly 9.
		Assert.Equal(9f, GameObject.FindGameObjectWithTag("Player").transform.position.x);
		Assert.Equal(new int[]{3, 0}, new int[]{Clones("PlayerLaser(Clone)"), Clones("PlayerBullet(Clone)")});
	}

	[Fact]
	public void EnemyShotDownCountsAKill()
	{
		Fly();
		Type("press FireButton");
		// The chase ends at the first kill or after 15 s, whichever comes first.
		Chase(15f, delegate() { return Text("KillsText") != "0"; });

		Assert.Equal("1", Text("KillsText"));
	}

	[Fact]
	public void BossIsFoughtToItsEndAndTheNextWaveBegins()
	{
		LevelInfo level = Fly();
		// Huge health keeps the plane alive through the boss fight, so only the change to wave 2
		// ends the chase.
		level.playerData.health = level.playerData.originHealth = 100000f;
		Func<int> removed = Count<GameObject>("BossRemove");
		Type("press FireButton");
		Chase(200f, delegate() { return level.scoreData.wave == 2; });

		Assert.Equal(1, removed());
		Assert.Equal("2", Text("WaveText"));
	}

	[Fact]
	public void EnemyFireBringsThePlaneDownAndEndsTheGame()
	{
		Player plane = Fly().playerData;
		// At 10 health the first enemy hit ends the chase, and the bar then reads between 0.01 and
		// 0.09.
		plane.health = 10f;
		Chase(20f, delegate() { return plane.health < 10f; });
		float hit = Bar("HealthBar");
		// Waits up to 20 s for the reward offer that follows the plane's fall.
		Until(delegate() { return Shown("RewardOffer"); }, 20f);

		Assert.InRange(hit, 0.01f, 0.09f);
		Assert.NotNull(Engine.Find("DeadUS(Clone)"));
	}

	[Fact]
	public void CoinAndBuffAheadArePulledInAndPickedUp()
	{
		Vector3 plane = Fly().playerObject.transform.position;
		// The coin sits 3 to the side and 8 ahead, off the plane's line, so it reaches the plane
		// only if pulled in.
		UnityEngine.Object.Instantiate(Prefabs.Coin, plane + new Vector3(3f, 0f, 8f), Quaternion.identity);
		UnityEngine.Object.Instantiate(Prefabs.BuffDoubleDamage, plane + new Vector3(0f, 0f, 8f), Quaternion.identity);
		Type("wait 2");

		Assert.Equal("10", Text("GoldText"));
		Assert.Equal(new bool[]{true, true}, new bool[]{Shown("DoubleDamageIndicator"), Shown("WarningDoubleDamage")});
	}

	[Fact]
	public void BombButtonDropsAMegaBombAndCountsDown()
	{
		// Two of the first consumable, equipped, so one click leaves "x1".
		Fly("consumablesAmount=2,0,0", "consumablesEquipped=1");
		Type("click BtnBomb");

		Assert.Equal("x1", Text("AmmoText"));
		Assert.NotNull(Engine.Find("MegaBomb(Clone)"));
	}

	[Fact]
	public void EscapePausesAndResumesAtTheModesSpeedAndQuitEndsTheGame()
	{
		Fly();
		Type("key Escape", "wait 0.1");
		object[] paused = {Shown("PauseMenu"), Time.timeScale < 0.001f};
		Type("key Escape", "wait 0.1");
		object[] resumed = {Shown("PauseMenu"), Time.timeScale};
		Type("click Pause", "click Quit", "wait 0.1");

		// Resuming sets timeScale to 1.2, the mode's speed, not 1.
		Assert.Equal(new object[]{true, true, false, 1.2f}, new object[]{paused[0], paused[1], resumed[0], resumed[1]});
		Assert.Equal("End", Engine.scene);
	}

	[Fact]
	public void RainFromWaveTwoPushesThePlane()
	{
		UnityEngine.Random.seed = 3;	// wave 2's weather roll then brings rain
		Save(Options);
		Load("MainMenu");
		// A continued game (as after the reward video) goes on from wave 1.
		GameObject.FindGameObjectWithTag("Score").GetComponent<CurrentScore>().wave = 1;
		GameOverController.GameContinue = true;
		Type("load Game", "wait 5");

		// Exactly one rain sound line, so the weather roll chose rain once.
		Assert.Equal(1, Printed("Audio: play \"Rain\" (SoundFX volume 1)"));
		Assert.NotEqual(0f, GameObject.FindGameObjectWithTag("Player").transform.position.x);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Terrain"));
	}

	[Fact]
	public void AccomplishedMissionGivesItsMedalAndTheNextMission()
	{
		// 45 missions, all at progress 0 and none completed, with missions 6, 0 and 1 current.
		Fly("currentMissions=6,0,1", "missionsProgress=" + string.Join(",", Enumerable.Repeat("0", 45).ToArray()),
			"completedMissions=" + string.Join(",", Enumerable.Repeat("false", 45).ToArray()));
		Until(delegate() { return Text("MedalsText") != "0"; }, 40f);

		Assert.Equal(new object[]{"1", true}, new object[]{Text("MedalsText"), Shown("WarningMission")});
		// The finished mission 6 is replaced by 7 in its slot, while the other two stay.
		Assert.Equal(new int[]{7, 0, 1}, GameObject.FindGameObjectWithTag("Saved Game").GetComponent<SavedMissions>().currentMissions);
	}

	// ---------------------------------------------------------------- Game over

	[Fact]
	public void TallySlamsTheScoreAndPromotesTheRank()
	{
		Player plane = Fly().playerData;
		// Subtracting the full health brings it to 0 at once.
		plane.UpdateHealth(-plane.health);
		// RewardCancel declines the video, and 8 s lets the tally finish.
		Type("wait 3.5", "click RewardCancel", "wait 8");

		// Nothing was earned, so every count is zero, yet one game is enough to promote the rank
		// to 1, Airman.
		Assert.Equal(new string[]{"0", "1", "$0", "0", "$0", "Rank promoted to", "Airman"}, new string[]{Text("EndKills"), Text("EndWave"),
			Text("EndGold"), Text("EndMedals"), Text("EndTotalGold"), Text("EndRankTitle"), Text("EndRank")});
		Assert.Equal("1", PlayerPrefs.GetString("playerRank.sav"));
		Type("click MainMenuButton", "wait 0.1");
		Assert.Equal("MainMenu", Engine.scene);
	}

	[Fact]
	public void RewardVideoContinuesTheGameWithItsScore()
	{
		Player plane = Fly().playerData;
		plane.UpdateHealth(-plane.health);
		Type("wait 3.5", "click RewardAccept", "wait 0.3", "fire down", "wait 0.1", "fire up", "wait 4");

		// Ten kills accomplish the first current mission (Destroyer).
		for(int i = 0; i < 10; i++)
			Messenger.Broadcast<GameObject>("EnemyDie", new GameObject("EnemyPlane1(Clone)"));

		Assert.Equal(1, Printed("Ads: rewarded video \"Game Over\" played to its end"));
		// The continued game is on wave 2, and the ten kills give one medal.
		Assert.Equal(new string[]{"2", "1"}, new string[]{Text("WaveText"), Text("MedalsText")});
	}

	// ---------------------------------------------------------------- Throughout

	[Fact]
	public void OptionsRecordsAndMissionsAreReadBackInTheNextRun()
	{
		Load("MainMenu");
		// Music off, then a short game quit to End; NextRun starts over on the same save file.
		Type("click Options", "click Music", "click OptionsDone", "load Game", "wait 1", "click Pause", "click Quit", "wait 0.1");
		NextRun();

		GameObject saved = GameObject.FindGameObjectWithTag("Saved Game");
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		// One game is recorded as played, and the current missions read back as 0, 1 and 2.
		Assert.Equal(new int[]{1, 0, 1, 2}, new int[]{saved.GetComponent<PlayerRecords>().numGamePlayed}.Concat(saved.GetComponent<SavedMissions>().currentMissions).ToArray());
	}
}
