/*
 * A routine run by CoroutineManager, and the handle its StartCoroutine returns. Each step runs
 * the routine to its next yield; a yielded CoroutineManager.WaitForSeconds holds it for that much
 * game time. An exception ends the routine with an error line.
 */
using UnityEngine;
using System;
using System.Collections;

public class CoroutineBase
{
	private IEnumerator routine;
	private float waitLeft;
	private bool paused;
	private bool finished;
	internal bool held;
	internal bool started;

	internal CoroutineBase(IEnumerator routine)
	{
		this.routine = routine;
	}

	public bool isFinished
	{
		get { return finished; }
	}

	public bool isRunning()
	{
		return !finished;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	internal void Stop()
	{
		finished = true;
	}

	// One frame of deltaTime game time.
	internal void Update(float deltaTime)
	{
		if(finished || paused || held)
			return;

		if(waitLeft > 0f)
		{
			waitLeft -= deltaTime;
			if(waitLeft > 0f)
				return;
		}

		Step();
	}

	private void Step()
	{
		started = true;
		try
		{
			if(!routine.MoveNext())
			{
				finished = true;
				return;
			}
		}
		catch(Exception e)
		{
			finished = true;
			UnityEngine.Debug.LogError("Coroutine stopped by " + e.GetType().Name + ": " + e.Message);
			return;
		}

		CoroutineManager.WaitForSeconds wait = routine.Current as CoroutineManager.WaitForSeconds;
		waitLeft = (wait != null) ? wait.seconds : 0f;
	}
}
