/*
 * Per-scene sound settings that can be serialized: theme music with delay values, plus a
 * sound-effect clip list with a channel count and timing values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundSceneConfig : System.Object {
	//Music
	public AudioClip ThemeMusic;
	public float DelayFirstPlay;
	public float DelayNextPlayMin;
	public float DelayNextPlayMax;

	//Sfx
	public List<AudioClip> Sfx;
	public int SfxChannels;
	public float SfxDelayFirstPlay;
	public int SfxRangeTimeMin;
	public int SfxRangeTimeMax;
}
