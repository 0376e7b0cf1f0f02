/*
 * Stands in for the ClockStone Audio Toolkit (AudioController, AudioObject). There is no sound
 * device here: it keeps the category volumes and what plays, and prints a line for each sound it
 * starts with the volume it would have. The "Music ..." items are in the "Music" category, all
 * others in "SoundFX". Nothing here has a length, so a sound plays until it is stopped.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AudioController : MonoBehaviour {
	private static Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	private static HashSet<string> playing = new HashSet<string>();
	private static AudioObject music;
	private static string musicID;

	// Sound effects leave no object behind to hold, so these return null.
	public static AudioObject Play(string audioID){
		return Play(audioID, 1f);
	}

	public static AudioObject Play(string audioID, float volume){
		Print(audioID, volume);
		playing.Add(audioID);
		return null;
	}

	public static AudioObject Play(string audioID, Transform parentObj){
		return Play(audioID, 1f);
	}

	// The music is a live object in the scene; starting one stops the one before.
	public static AudioObject PlayMusic(string audioID){
		StopMusic();
		Print(audioID, 1f);
		GameObject musicObject = new GameObject(audioID);
		music = musicObject.AddComponent<AudioObject>();
		musicID = audioID;
		return music;
	}

	public static bool StopMusic(){
		if(music == null){
			return false;
		}
		Debug.Log("Audio: stop \"" + musicID + "\"");
		Destroy(music.gameObject);
		music = null;
		return true;
	}

	public static void StopAll(){
		StopMusic();
		playing.Clear();
		Debug.Log("Audio: stop all");
	}

	// Fading takes no time here: the sound stops at once.
	public static bool Stop(string audioID, float fadeOutLength){
		if(music != null && musicID == audioID){
			return StopMusic();
		}
		if(!playing.Remove(audioID)){
			return false;
		}
		Debug.Log("Audio: stop \"" + audioID + "\"");
		return true;
	}

	public static void SetCategoryVolume(string name, float volume){
		if(GetCategoryVolume(name) == volume){
			return;
		}
		categoryVolumes[name] = volume;
		Debug.Log("Audio: " + name + " volume " + Format(volume));
	}

	public static float GetCategoryVolume(string name){
		float volume;
		if(categoryVolumes.TryGetValue(name, out volume)){
			return volume;
		}
		return 1f;
	}

	private static void Print(string audioID, float volume){
		string category = audioID.StartsWith("Music ") ? "Music" : "SoundFX";
		Debug.Log("Audio: play \"" + audioID + "\" (" + category + " volume " + Format(GetCategoryVolume(category) * volume) + ")");
	}

	private static string Format(float volume){
		return volume.ToString("0.##", CultureInfo.InvariantCulture);
	}
}

public class AudioObject : MonoBehaviour {
	public delegate void AudioEventDelegate(AudioObject audioObject);

	// Would be called when the sound has played to its end, which never comes here.
	public AudioEventDelegate completelyPlayedDelegate;
}
