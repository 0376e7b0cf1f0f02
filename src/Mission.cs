/*
 * Base for every mission. It holds the shared settings and the enabled flag, and defines the
 * Enable, Disable, GetProgress and GetDescription calls that each mission overrides.
 */
using UnityEngine;
using System;

[System.Serializable]
public abstract class Mission
{
	public int maxLevel;
	/// <summary>
	/// Subclasses use this as an index into their per-level target arrays, so it has to stay
	/// between 0 and maxLevel − 1.
	/// </summary>
	public int levelAchieved;
	public bool _enabled;
	
	/// <summary>
	/// Subclasses read this in Enable and in their handlers, so it has to be assigned before Enable
	/// is called.
	/// </summary>
	public LevelInfo levelData;
	public string iconFilename;
	public string name;
	public int medalReward;
	public int difficulty;
	
	public Mission()
	{
		_enabled = false;
	}
	
	public bool enabled 
	{
		get { return this._enabled; }
	}
	
	public virtual void Disable()
	{
		_enabled = false;
	}
	
	/// <summary>
	/// Overrides call this first and then reset their counters and subscribe to messages; Disable
	/// in each subclass removes the same listeners.
	/// </summary>
	public virtual void Enable()
	{
		_enabled = true;
	}

	public virtual string GetProgress()
	{
		return string.Empty;
	}
	
	public abstract string GetDescription();
}
