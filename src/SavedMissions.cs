/*
 * Holds the mission list and its saved state: Awake builds a fixed list of 45 mission objects in a
 * set order, sums their maxLevel into totalMissionLevels, then resets progress. missionsProgress
 * and completedMissions are sized to this list, and currentMissions keeps three active mission
 * slots.
 */
using UnityEngine;
using System.Collections;

public class SavedMissions : MonoBehaviour {	

	public int[] missionsProgress;
	public bool[] completedMissions;

	public int[] currentMissions;

	public ArrayList missions;
	public int totalMissionLevels;

	void Awake(){		
		InitializeMissions ();
		
		ResetMissions ();
	}
	
	/// <summary>
	/// Saved progress and completion arrays are matched to this list only by length and position,
	/// so appending entries is absorbed by the resize on load but reordering is not.
	/// </summary>
	private void InitializeMissions(){
		//Initialize all missions
		missions = new ArrayList();
		//0
		missions.Add(new Destroyer());
		missions.Add(new CF18Destroyer());
		missions.Add(new CF19Destroyer());
		missions.Add(new CF12Destroyer());
		missions.Add(new ZephyrDestroyer());
		//5
		missions.Add(new TimedDestroy());
		missions.Add(new WhoNeedsMoney());
		missions.Add(new NakedGun());
		missions.Add(new USSpecialist());
		missions.Add(new FRASpecialist());
		//10
		missions.Add(new GreedIsGood());
		missions.Add(new Survival());
		missions.Add(new CondorHunter());
		missions.Add(new Banzai());
		missions.Add(new KamikazeDestroyer());
		//15
		missions.Add(new Blinded());
		missions.Add(new LastStandDestroyer());
		missions.Add(new MotherOfBombs());
		missions.Add(new MOABSpecialist());
		missions.Add(new InFlightRepair());
		//20
		missions.Add(new EmergencyRepair());
		missions.Add(new CountermeasureLaunched());
		missions.Add(new CountermeasureSpecialist());
		missions.Add(new Avoidance());
		missions.Add(new RawFighter());
		//25
		missions.Add(new USExpert());
		missions.Add(new RUSSpecialist());
		missions.Add(new UKSpecialist());
		missions.Add(new PrecisionDestroyer());
		missions.Add(new SkyHoarder());
		//30
		missions.Add(new ExtraGunDestroyer());
		missions.Add(new RapidFireDestroyer());
		missions.Add(new CF18TimedDestroy());
		missions.Add(new CF19TimedDestroy());
		missions.Add(new CF12TimedDestroy());
		//35
		missions.Add(new ZephyrTimedDestroy());
		missions.Add(new MOABExpert());
		missions.Add(new BetterSafeThanSorry());
		missions.Add(new CountermeasureExpert());
		missions.Add(new UKExpert());
		//40
		missions.Add(new TurretBlaster());
		missions.Add(new CondorSniper());
		missions.Add(new PerfectBanzai());
		missions.Add(new MissileSeeker());
		missions.Add(new RegenerationExpert());
		//45

		totalMissionLevels = 0;

		// The ArrayList is untyped, so foreach casts each entry to Mission; with maxLevel 3 on
		// each of the 45 missions the total would be 135.
		foreach(Mission mission in missions){
			totalMissionLevels += mission.maxLevel;
		}
	}
	
	/// <summary>
	/// Needs InitializeMissions to have run; keeps currentMissions only when it already has three
	/// entries, and replaces progress and completion with zeroed arrays sized to the mission count.
	/// </summary>
	public void ResetMissions(){
		int tmpSize = missions.Count;

		if(currentMissions.Length != 3){
			currentMissions = new int[]{-1, -1, -1};
		}

		missionsProgress = new int[tmpSize];
		
		completedMissions = new bool[tmpSize];

	}
}
