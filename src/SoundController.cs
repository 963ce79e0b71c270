/*
 * Plays pooled sound effects and one main music track, with on/off switches persisted to
 * GlobalDataKeeper. Awake builds eight AudioSources per clip under Music and Sound child objects
 * and registers them in static dictionaries keyed by the lower-cased clip name, so the static play
 * and stop methods find clips only after a controller has awoken. Music always uses the first
 * source of its clip's pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SoundController : BaseObject {
	public enum musicName {mainTheme, win, loose, menuTheme}
	public enum soundName {ach, buttonclick}
	public AudioClip[] music;
	public AudioClip[] sound;
	public const int maxSourcesPerSound = 8;
	private static bool isSoundOn;
	private static bool isMusicOn;
	/// <summary>
	/// Static and cleared in each Awake, so the most recently awoken controller's sources replace
	/// earlier ones.
	/// </summary>
	private static Dictionary<string, List<AudioSource>> soundDict = new Dictionary<string, List<AudioSource>>();
	private static Dictionary<string, List<AudioSource>> musicDict = new Dictionary<string, List<AudioSource>>();
	/// <summary>
	/// Name of the main track, remembered even while music is off so MusicSwitch can resume it.
	/// </summary>
	private static string curMusicName;
	
	public static bool SoundSwitch {
		get {return isSoundOn;}
		set { 
			isSoundOn = value; 
			GlobalDataKeeper.sound = value;
			// Turning sound off stops every source; turning it on starts nothing.
			if(!isSoundOn) {
				foreach (var sourcesList in soundDict.Values) {
					foreach (var source in sourcesList) {
						if(source != null)
							source.Stop();
					}
				}
			}
		}
	}
	
	public static bool MusicSwitch {
		get {return isMusicOn;}
		set {
			isMusicOn = value; 
			GlobalDataKeeper.music = value;			
			if(!isMusicOn)	{
				foreach (var sourcesList in musicDict.Values) {
					foreach (var source in sourcesList) {
						if(source != null && source.isPlaying)
							source.Stop();
					}
				}
			} else {
				MusicPlay(curMusicName);
			}				
		}
	}
	
	void Awake() {
		GameObject musicContainer = new GameObject("Music");
		GameObject soundContainer = new GameObject("Sound");
		musicContainer.transform.parent = transform;	
		soundContainer.transform.parent = transform;
		soundDict.Clear();
		musicDict.Clear();
		foreach (var clip in music) {
			if(clip == null) continue;
			AddNewClip(clip, musicContainer.transform, musicDict);
		}
		foreach (var clip in sound) {
			if(clip == null) continue;
			AddNewClip(clip, soundContainer.transform, soundDict);
		}
		curMusicName = string.Empty;
		SoundSwitch = GlobalDataKeeper.sound;
		MusicSwitch = GlobalDataKeeper.music;
	}
	
	void AddNewClip(AudioClip clip, Transform parent, Dictionary<string, List<AudioSource>> container) {
		List<AudioSource> sourcesList = new List<AudioSource>();
		for (int i = 0; i < maxSourcesPerSound; i++) {
			if(this == null) break;
			GameObject newObj = new GameObject(clip.name + "_" + i.ToString());
			newObj.transform.parent = parent;
			AudioSource newSource = newObj.AddComponent<AudioSource>();
			newSource.clip = clip;
			newSource.playOnAwake = false;
			newSource.volume = 1.0f;
			// Sources start looping; SoundPlay and MusicPlay set loop again on each use.
			newSource.loop = true;
			sourcesList.Add(newSource);
		}
		// Keys are lower-cased, so a clip named ButtonClick is found through
		// soundName.buttonclick.
		container[clip.name.ToLower()] = sourcesList;
	}
	
	public static bool SoundPlay(soundName sName) {
		return SoundPlay(sName.ToString());
	}
	
	public static bool SoundPlay(string sName, bool isLooped = false) {
		if(!isSoundOn) return false;
		if(!soundDict.ContainsKey(sName.ToLower())) return false;
		// Takes the first idle source, so up to eight copies of a clip overlap; when all are busy
		// the call returns false and nothing plays.
		foreach (var source in soundDict[sName.ToLower()]) {
			if(!source.isPlaying) {
				source.Play();
				source.loop = isLooped;
				return true;
			}
		}
		return false;
	}
	
	public static bool SoundStop(string sName) {
		if(!isSoundOn) return false;
		if(!soundDict.ContainsKey(sName.ToLower())) return false;
		foreach (var source in soundDict[sName.ToLower()]) {
			// Stops only the first playing copy, one per call.
			if(source.isPlaying) {
				source.Stop();
				return true;
			}
		}
		return false;
	}
	
	public static void MusicPlay(musicName mName) {
		MusicPlay(mName.ToString());
	}
	
	public static void MusicPlay(string mName, bool mustStopPrev = true) {
		if(!isMusicOn) {
			if(mustStopPrev) curMusicName = mName.ToLower();
			return;
		}
		// Requesting the track that is already playing returns early, so it does not restart.
		if(curMusicName == mName.ToLower() && musicDict.ContainsKey(mName.ToLower()) && musicDict[mName.ToLower()][0].isPlaying) return;
		if(curMusicName != string.Empty && mustStopPrev) MusicStop(curMusicName);
		if(mustStopPrev) curMusicName = mName.ToLower();
		// With mustStopPrev false the clip plays once at half volume over the current track, and
		// curMusicName is left unchanged; as the main track it loops at full volume.
		if(musicDict.ContainsKey(mName.ToLower())) {
			musicDict[mName.ToLower()][0].loop = mustStopPrev;
			musicDict[mName.ToLower()][0].volume = mustStopPrev ? 1.0f : 0.5f;
		} 

		if(!musicDict.ContainsKey(mName.ToLower())) return;
		musicDict[mName.ToLower()][0].Play();
	}

	
	public static void MusicStop(musicName mName) {
		if(!isMusicOn) return;
		MusicStop(mName.ToString());
	}
	
	public static void MusicStop(string mName) {
		if(!isMusicOn || !musicDict.ContainsKey(mName.ToLower())) return;
		musicDict[mName.ToLower()][0].Stop();
	}
	
}
