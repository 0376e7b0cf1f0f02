// SaveGameController's load at the menu's start: a missing, an older (shorter) or a broken save.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes save entries through ES2 or raw PlayerPrefs strings into the test's own prefs
/// file, loads MainMenu so SaveGameController reads them, and inspects the components on the "Saved
/// Game" object. Logged warnings and errors are checked by the prefixes of lines captured from the
/// console.
/// </summary>
public class SaveTests : GameTest
{
	static GameObject LoadMenu()
	{
		Load("MainMenu");
		return GameObject.FindGameObjectWithTag("Saved Game");
	}

	/// <summary>
	/// The same array fills both bought and equipped items; two unlocked pilots are always saved.
	/// </summary>
	static void SaveArmory(bool[] items, int[] consumables, int gold)
	{
		ES2.Save<bool[]>(items, "itemBought.sav");
		ES2.Save<bool[]>(items, "itemEquipped.sav");
		ES2.Save<int[]>(consumables, "consumablesAmount.sav");
		ES2.Save<int>(0, "consumablesEquipped.sav");
		ES2.Save<int>(gold, "playerGold.sav");
		ES2.Save<bool[]>(new bool[]{true, true}, "pilotUnlocked.sav");
	}

	string[] Lines(string prefix)
	{
		// Splits the captured console text on newlines and keeps the lines starting with the
		// prefix.
		return output.ToString().Split('\n').Where(line => line.StartsWith(prefix)).ToArray();
	}

	[Fact]
	public void MissingSaveLoadsTheDefaultsWithWarnings()
	{
		GameObject saved = LoadMenu();

		Assert.Equal(new int[]{-1, -1, -1}, saved.GetComponent<SavedMissions>().currentMissions);
		// An empty save file gives four warnings and no errors.
		Assert.Equal(new int[]{4, 0}, new int[]{Lines("Warning: ").Length, Lines("Error: ").Length});
	}

	[Fact]
	public void OlderSavesShorterArraysAreGrownBackToSize()
	{
		SaveArmory(new bool[]{true, false, true, false, true}, new int[]{2, 1}, 700);
		ES2.Save<int[]>(new int[]{-1, -1, -1}, "currentMissions.sav");
		ES2.Save<int[]>(new int[]{2, 1}, "missionsProgress.sav");
		ES2.Save<bool[]>(new bool[]{true}, "completedMissions.sav");
		GameObject saved = LoadMenu();

		ArmoryStatus armory = saved.GetComponent<ArmoryStatus>();
		SavedMissions missions = saved.GetComponent<SavedMissions>();
		// Each short array grows to full size: 5 items to 7, 2 consumables to 3, 2 pilots to 5,
		// and 2 or 1 mission entries to 45.
		Assert.Equal(new int[]{7, 7, 3, 5, 45, 45}, new int[]{armory.itemBought.Length, armory.itemEquipped.Length,
			armory.consumablesAmount.Length, armory.pilotUnlocked.Length, missions.missionsProgress.Length, missions.completedMissions.Length});
		// The saved values survive at their old positions, such as item 4 bought and mission 1 at
		// progress 1.
		Assert.Equal(new object[]{true, 2, 700, true, 1, true}, new object[]{armory.itemBought[4], armory.consumablesAmount[0],
			armory.playerGold, armory.pilotUnlocked[1], missions.missionsProgress[1], missions.completedMissions[0]});
	}

	[Fact]
	public void BrokenOptionsAndRecordsLeaveTheArmoryToLoad()
	{
		// A string that no options or records field can be read from.
		foreach(string key in new string[]{"optionMusic", "optionSound", "optionVibrate", "calibration", "invertControl",
			"skipTutorial", "firstTimer", "playerRank", "totalGold", "totalMedals", "highestWave", "numGamePlayed",
			"waveRatio", "secondsPlayed", "totalWave", "totalKills", "totalMissionsCompleted"})
			PlayerPrefs.SetString(key + ".sav", "broken");
		SaveArmory(new bool[7], new int[3], 700);
		GameObject saved = LoadMenu();

		Assert.Equal(700, saved.GetComponent<ArmoryStatus>().playerGold);
		// One warning for the options and one for the records, while the armory's 700 gold still
		// loads.
		Assert.Equal(2, Lines("Warning: Error loading game options").Length + Lines("Warning: Error loading player records").Length);
	}

	[Fact]
	public void BrokenMissionSaveFallsBackToTheDefaults()
	{
		ES2.Save<int[]>(new int[]{4, 5, 6}, "currentMissions.sav");
		ES2.Save<int[]>(Enumerable.Repeat(2, 45).ToArray(), "missionsProgress.sav");
		// Only completedMissions is unreadable, yet every mission's progress falls back to 0.
		PlayerPrefs.SetString("completedMissions.sav", "true,maybe");
		GameObject saved = LoadMenu();

		Assert.All(saved.GetComponent<SavedMissions>().missionsProgress, delegate(int level) { Assert.Equal(0, level); });
		Assert.Contains("Warning: Error loading mission records", output.ToString());
	}
}
