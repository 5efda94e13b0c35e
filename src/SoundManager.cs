/*
 * Plays looping BGM on one AudioSource and SE clips on a growing pool of AudioSources, both looked
 * up by clip name in dictionaries that Awake builds, so every play call must come after Awake.
 * Fades run as iTween value tweens that call SetVol or SetVol2 by name on each update.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System;
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {

	public List<AudioClip> BGMList;
	public List<AudioClip> SEList;

	public AudioClip loop;

	AudioSource bgmSource;
	List<AudioSource> seSources;
	public int MaxSE = 10;

	Dictionary<string, AudioClip> bgmDict;
	Dictionary<string, AudioClip> seDict;

	public void Awake () {
		// A duplicate removes only this component and returns, leaving the Instance object as the
		// single player.
		if (this != Instance) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);

		// All is true on an empty result, so a listener is added both when none exists and when
		// every existing one is disabled.
		if (FindObjectsOfType(typeof(AudioListener)).All(o => !((AudioListener)o).enabled))
		{
			gameObject.AddComponent<AudioListener>();
		}

		bgmSource = gameObject.AddComponent<AudioSource>();

		seSources = new List<AudioSource>();

		bgmDict = new Dictionary<string, AudioClip>();
		seDict = new Dictionary<string, AudioClip>();

		// Clips are keyed by name; when two clips share a name, the first in the list wins.
		Action<Dictionary<string, AudioClip>, AudioClip> addClipDict = (dict, c) => {
			if (!dict.ContainsKey(c.name)){
				dict.Add(c.name, c);
			}
		};

		BGMList.ForEach(bgm => addClipDict(bgmDict, bgm));
		SEList.ForEach(se => addClipDict(seDict, se));
	}

	public void PlaySE(string seName) {
		// The default is 0.5. For example, PlaySE("SE08b") sets vol 0.25 and renames the request,
		// so it plays the seDict["SE08"] clip.
		float vol = 0.5f;
		if (seName == "SE10") {
			vol = 1f;
		} else if (seName == "SE08" || seName == "SE11" || seName == "SE20" || seName == "SE21") {
			vol = 0.8f;
		} else if (seName == "SE08b") {
			vol = 0.25f;
			seName = "SE08";
		} else if (seName == "SE24" ) {
			vol = 0.4f;
		} else if (seName == "SE25" || seName == "hime01" ) {
			vol = 0.9f;
		}
		if (!seDict.ContainsKey(seName)) {
			throw new ArgumentException(seName + " not found", "seName");
		}
		// The first idle source is reused, and a new one is added only when all are busy. With
		// MaxSE 10 and ten clips playing, an eleventh request is logged and dropped.
		var source = seSources.FirstOrDefault(s => !(s.isPlaying));
		if (source == null) {
			if (seSources.Count >= MaxSE) { Debug.Log("SE AudioSource is full"); return; }
			source = gameObject.AddComponent<AudioSource>();
			seSources.Add(source);
		}

		source.clip = seDict[seName];
		source.volume = vol;
		source.Play();
	}

	public void StopSE() {
		seSources.ForEach(s => s.Stop());
	}
		public void PlayBGM(string bgmName,float vol) {
		if (!bgmDict.ContainsKey(bgmName)) {
			throw new ArgumentException(bgmName + " not found", "bgmName");
		}

		// 同じだったら何もしない
		if (bgmSource.clip == bgmDict[bgmName]) return;

		// いま再生中のを止めて再生
		bgmSource.Stop();
		bgmSource.clip = bgmDict[bgmName];
		bgmSource.loop = true;
		bgmSource.volume = vol;
		bgmSource.Play();
	}

	public void PlayBGMFadeIn(string bgmName,float vol) {
		if (!bgmDict.ContainsKey(bgmName)) {
			throw new ArgumentException(bgmName + " not found", "bgmName");
		}
		
		// 同じだったら何もしない
		if (bgmSource.clip == bgmDict[bgmName]) return;
		
		// いま再生中のを止めて再生
		bgmSource.Stop();
		bgmSource.clip = bgmDict[bgmName];
		bgmSource.loop = true;
		bgmSource.volume = 0;
		bgmSource.Play();

		iTween.ValueTo(gameObject, iTween.Hash("from",  0f,
		                                       "to",    vol,
		                                       "time",  1f,
		                                       "onupdate",  "SetVol2"));
	}

	public void StopBGM() {
		bgmSource.Stop();
		// Both BGM play methods return early while the same clip is set, ignoring a new vol.
		// Clearing the clip lets the same name start again.
		bgmSource.clip = null;
	}
	public void StopBGMFade() {
		iTween.ValueTo(gameObject, iTween.Hash("from",  bgmSource.volume,
		                                       "to",    0,
		                                       "time",  1f,
		                                       "onupdate",  "SetVol"));
	}

	void SetVol(float n) {
		// The tween ends at 0, so its last update stops playback and clears the clip, while
		// earlier updates only lower the volume.
		if (n == 0) {
			bgmSource.Stop();
			bgmSource.clip = null;
		}else {
			bgmSource.volume = n;
		}
	}
	void SetVol2(float n) {
		bgmSource.volume = n;
	}
}
