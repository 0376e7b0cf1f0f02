/*
 * Runs the three current missions of SavedMissions during a game (on the GameController object).
 * InitializeMissions, called by LevelInfo for a new game (and by Start for a continued one), keeps
 * the current missions that are not completed, fills the free places with missions not completed,
 * and enables them at the level reached (missionsProgress). An accomplished mission gives its
 * medals, 100 gold a medal and one completed mission to the score, goes up a level (completed
 * after its last level) and hands its place to the next mission in the list. When the game ends
 * the current missions are disabled.
 */
using UnityEngine;

public class MissionsController : MonoBehaviour
{
	private LevelInfo levelData;
	private SavedMissions missionsData;
	private bool listening = false;

	public void InitializeMissions()
	{
		levelData = GetComponent<LevelInfo>();
		missionsData = levelData.missionsData;

		int[] current = missionsData.currentMissions;

		for(int slot = 0; slot < current.Length; slot++)
		{
			int index = current[slot];
			if(index < 0 || index >= missionsData.missions.Count || missionsData.completedMissions[index]
			   || System.Array.IndexOf(current, index) < slot)
			{
				current[slot] = -1;
			}
		}

		for(int slot = 0; slot < current.Length; slot++)
		{
			if(current[slot] == -1)
			{
				current[slot] = FindMission(0);
			}
			EnableMission(current[slot]);
		}

		// Added here, after every OnEnable of the scene, so that GUIInterface hears of a mission
		// before its medals are counted in the score.
		if(!listening)
		{
			Messenger.AddListener<Mission>("MissionAccomplished", OnMissionAccomplished);
			listening = true;
		}
	}

	// A continued game keeps its score and LevelInfo (started first) skips InitializeMissions, but
	// the current missions were disabled when the last game ended: they run again from here.
	void Start()
	{
		if(GameOverController.GameContinue)
		{
			InitializeMissions();
		}
	}

	void OnDisable()
	{
		if(listening)
		{
			try
			{
				Messenger.RemoveListener<Mission>("MissionAccomplished", OnMissionAccomplished);
			}
			catch(Messenger.ListenerException e)
			{
				Debug.Log("Cannot remove some listeners.\n" + e.Message);
			}
			listening = false;
		}

		// Not a Unity null test: when SavedMissions goes with the same scene, its missions are
		// still to be disabled.
		if((object)missionsData == null)
			return;

		foreach(int index in missionsData.currentMissions)
		{
			if(index >= 0)
			{
				DisableMission((Mission)missionsData.missions[index]);
			}
		}
	}

	private void OnMissionAccomplished(Mission mission)
	{
		int index = missionsData.missions.IndexOf(mission);
		int slot = System.Array.IndexOf(missionsData.currentMissions, index);

		// Only a current mission counts, and only once.
		if(index < 0 || slot < 0 || !mission.enabled)
			return;

		DisableMission(mission);
		missionsData.currentMissions[slot] = -1;

		missionsData.missionsProgress[index]++;
		if(missionsData.missionsProgress[index] >= mission.maxLevel)
		{
			missionsData.completedMissions[index] = true;
		}

		levelData.scoreData.medals += mission.medalReward;
		levelData.scoreData.missionsCompleted++;
		levelData.scoreData.UpdateGold(mission.medalReward * 100);

		missionsData.currentMissions[slot] = FindMission(index + 1);
		EnableMission(missionsData.currentMissions[slot]);
	}

	// The first mission from start on (going round the list) that is neither completed nor current,
	// or -1.
	private int FindMission(int start)
	{
		int count = missionsData.missions.Count;

		for(int i = 0; i < count; i++)
		{
			int index = (start + i) % count;
			if(!missionsData.completedMissions[index] && System.Array.IndexOf(missionsData.currentMissions, index) < 0)
			{
				return index;
			}
		}
		return -1;
	}

	private void EnableMission(int index)
	{
		if(index < 0)
			return;

		Mission mission = (Mission)missionsData.missions[index];
		mission.levelData = levelData;
		mission.levelAchieved = missionsData.missionsProgress[index];

		if(!mission.enabled)
		{
			mission.Enable();
		}
	}

	private void DisableMission(Mission mission)
	{
		if(!mission.enabled)
			return;

		try
		{
			mission.Disable();
		}
		catch(Messenger.ListenerException e)
		{
			Debug.Log("Cannot remove some listeners.\n" + e.Message);
		}
	}
}
