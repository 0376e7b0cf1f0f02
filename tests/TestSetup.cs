// Shared set-up of the tests: each test starts from a fresh engine, an empty save file of its own,
// an empty Messenger and the game's statics as a new run has them; what the game logs is kept.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	protected StringWriter output = new StringWriter();
	TextWriter console;
	string prefs;

	protected GameTest()
	{
		prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		PlayerPrefs.path = prefs;
		NewRun();

		console = Console.Out;
		Console.SetOut(output);
		Scenes.Register();
	}

	// The game as a new run of the program finds it: no objects, listeners, states or routines.
	protected static void NewRun()
	{
		Engine.Reset();
		Messenger.Cleanup();

		SetStatic(typeof(TFSM), "instance", null);
		SetStatic(typeof(CurrentScore), "instance", null);
		SetStatic(typeof(SaveGameController), "_instance", null);
		SetStatic(typeof(CoroutineManager), "runner", null);
		Clear(typeof(CoroutineManager), "routines");
		Clear(typeof(AudioController), "categoryVolumes");
		Clear(typeof(AudioController), "playing");
		Clear(typeof(UIToggle), "toggles");
		UIToggle.current = null;
		GameOverController.GameContinue = false;
		SetStatic(typeof(GameOverController), "secondsCounted", 0f);
		LevelInfo.BossMessage.curBossId = -1;
		// The ad agent's events: subscribers of an earlier test's scene must not hear this one.
		foreach(FieldInfo field in typeof(ChartboostAdAgent).GetFields(Statics))
		{
			if(typeof(Delegate).IsAssignableFrom(field.FieldType))
				field.SetValue(null, null);
		}
		UnityEngine.Random.seed = 1;
	}

	public virtual void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		Messenger.Cleanup();
		if(File.Exists(prefs))
			File.Delete(prefs);
	}

	// Private statics, by name: one that is gone from its class needs no resetting.
	static void SetStatic(Type type, string name, object value)
	{
		FieldInfo field = type.GetField(name, Statics);
		if(field != null)
			field.SetValue(null, value);
	}

	static void Clear(Type type, string name)
	{
		FieldInfo field = type.GetField(name, Statics);
		object collection = (field != null) ? field.GetValue(null) : null;
		if(collection != null)
			collection.GetType().GetMethod("Clear").Invoke(collection, null);
	}

	// A scene as Application.LoadLevel gives it: built at the end of a frame, started in the next.
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
	}

	// The menu (which loads the save), then the Game scene: the player's plane flies in.
	protected static LevelInfo StartGame()
	{
		Load("MainMenu");
		Load("Game");
		return GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelInfo>();
	}

	// Runs frames until game time has moved on by that many seconds.
	protected static void RunGameTime(float seconds)
	{
		float end = Time.time + seconds;
		while(Time.time < end - 0.001f)
			Engine.Step();
	}

	// Counts the broadcasts of an event with no argument or with one of type T.
	protected static Func<int> Count(string eventType)
	{
		int count = 0;
		Messenger.AddListener(eventType, delegate() { count++; });
		return delegate() { return count; };
	}

	protected static Func<int> Count<T>(string eventType)
	{
		int count = 0;
		Messenger.AddListener<T>(eventType, delegate(T arg) { count++; });
		return delegate() { return count; };
	}
}

// Floats equal within a tolerance (times measured in frames of game time).
public class FloatNear : System.Collections.Generic.IEqualityComparer<float>
{
	float tolerance;

	public FloatNear(float tolerance)
	{
		this.tolerance = tolerance;
	}

	public bool Equals(float a, float b)
	{
		return Math.Abs(a - b) <= tolerance;
	}

	public int GetHashCode(float value)
	{
		return 0;
	}
}
