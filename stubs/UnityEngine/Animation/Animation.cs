// Stand-in for the Unity engine (no renderer): the legacy Animation component as a list of clip states (no playback).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> _states = new List<AnimationState>();

		public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }
		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
	}
}
