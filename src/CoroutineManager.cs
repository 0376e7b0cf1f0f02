/*
 * Runs the game's routines (IEnumerable methods) apart from MonoBehaviour.StartCoroutine: every
 * frame each routine runs to its next yield, on game time. It runs itself: on first use it makes
 * a hidden runner object that is kept across scenes and steps the routines in its Update. A new
 * routine takes its first step there or, if started later in the frame, in the runner's
 * LateUpdate: so one stopped at the end of that frame (an OnDisable) stays stopped, and its starter
 * has its handle first (LevelInfo's first state hands executingFSM on). A routine can be paused or
 * destroyed through its handle; the pause menu holds all the routines running at that moment until
 * it resumes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroutineManager
{
	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	private class Runner : MonoBehaviour
	{
		void Update()
		{
			CoroutineManager.UpdateAll();
		}

		void LateUpdate()
		{
			CoroutineManager.StepNew();
		}
	}

	private static Runner runner;
	private static List<CoroutineBase> routines = new List<CoroutineBase>();

	public static CoroutineBase StartCoroutine(IEnumerable routine)
	{
		MakeRunner();

		CoroutineBase coroutine = new CoroutineBase(routine.GetEnumerator());
		routines.Add(coroutine);

		return coroutine;
	}

	public static void DestroyCoroutine(CoroutineBase coroutine)
	{
		if(coroutine == null)
			return;

		coroutine.Stop();
		routines.Remove(coroutine);
	}

	public static void PauseAllCoroutines()
	{
		foreach(CoroutineBase coroutine in routines)
			coroutine.held = true;
	}

	public static void ResumeAllCoroutines()
	{
		foreach(CoroutineBase coroutine in routines)
			coroutine.held = false;
	}

	private static void MakeRunner()
	{
		// A destroyed runner (the engine dropped every object) compares equal to null; the
		// routines it was running went with it.
		if(runner != null)
			return;

		routines.Clear();

		GameObject runnerObject = new GameObject("CoroutineManager");
		Object.DontDestroyOnLoad(runnerObject);
		runner = runnerObject.AddComponent<Runner>();
	}

	private static void UpdateAll()
	{
		// Routines started during these steps take their first step in LateUpdate.
		CoroutineBase[] current = routines.ToArray();
		for(int i = 0; i < current.Length; i++)
		{
			current[i].Update(Time.deltaTime);
		}

		routines.RemoveAll(IsFinished);
	}

	private static void StepNew()
	{
		for(int i = 0; i < routines.Count; i++)
		{
			if(!routines[i].started)
				routines[i].Update(0f);
		}
	}

	private static bool IsFinished(CoroutineBase coroutine)
	{
		return coroutine.isFinished;
	}
}
