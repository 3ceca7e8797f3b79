// Stand-in for the Unity engine (no renderer): the legacy Animation component as a list of clip states (no playback).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { _states.Add(new AnimationState { name = newName, clip = clip }); }
		public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }
		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
	}
}
