/*
 * Serializable records pairing an integer type key with an icon sprite or a list of audio clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpritePair
{
	public int Type;
	public Sprite Icon;
}

[Serializable]
public class SoundPair
{
	public int Type;
	public List<AudioClip> Clips;
}
