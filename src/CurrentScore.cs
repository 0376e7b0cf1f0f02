/*
 * The run's score and the menu's choices, on the "Score" object. One instance is kept across the
 * scenes (the menu's choices reach the game, the game's score the End screen); a copy that a
 * scene brings along again removes itself. IncrementWave and UpdateGold tell the listeners the
 * new wave and the new gold total.
 */
using UnityEngine;

public class CurrentScore : MonoBehaviour
{
	public static class gameModes
	{
		// LevelInfo.SpawnPlayer calls mode 0 "survival" and mode 1 "hunting", so the bombing mode
		// is the one left, 2 (the hyper mode).
		public const int MODE_SURVIVAL = 0;
		public const int MODE_HUNTING = 1;
		public const int MODE_BOMBING = 2;
	}

	// Menu choices
	public int selectedControl = 0;
	public int selectedMode = 0;
	public int selectedPilot = 0;

	// This run
	public int gold;
	public int kills;
	public int medals;
	public int missionsCompleted;
	public int wave;
	public int spawnCoins;
	public int spawnEnemy;
	public int useBombs;
	public int useFlare;
	public int useRepair;

	private static CurrentScore instance = null;

	void Awake()
	{
		if(instance != null && instance != this)
		{
			// Hidden at once, so that a search for the "Score" object finds the kept one.
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void ResetScore()
	{
		gold = 0;
		kills = 0;
		medals = 0;
		missionsCompleted = 0;
		wave = 0;
		spawnCoins = 0;
		spawnEnemy = 0;
		useBombs = 0;
		useFlare = 0;
		useRepair = 0;
	}

	public void IncrementWave()
	{
		wave++;
		Messenger.Broadcast<int>("WaveChange", wave);
	}

	public void UpdateGold(int amount)
	{
		gold += amount;
		Messenger.Broadcast<int>("ReceiveGold", gold);
	}
}
