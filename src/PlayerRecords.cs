/*
 * Stores the player's lifetime stats and the rank table. requiredMedals and rankName are parallel
 * arrays indexed from 0, while the "// 1" labels count from 1.
 */
using UnityEngine;

public class PlayerRecords : MonoBehaviour
{
	public int numGamePlayed;
	public int totalWave;
	public float secondsPlayed;
	public float waveRatio;	
	public int totalMedals;
	public int totalGold;
	public int playerRank;
	/// <summary>
	/// Ascending medal thresholds, one per rank. 30 medals meets index 4's threshold, the one
	/// labelled "Commander" (5).
	/// </summary>
	public int[] requiredMedals = new int[11] { 0,
												3,
												8,
												15,
												30,
												55,
												100,
												120,
												160,
												200,
												220 };
	public string[] rankName = new string[11] {"Airman", // 1
												"Airman First Class", // 2
												"Sergeant", // 3
												"Master Sergeant", // 4
												"Commander", // 5
												"Lieutenant", // 6
												"Captain", // 7
												"Major", // 8
												"Colonel", // 9
												"General", // 10
												"One-Who-Has-No-Life"}; // 11
	public int totalMissionsCompleted;
	public int totalKills;
	public int highestWave;
}
