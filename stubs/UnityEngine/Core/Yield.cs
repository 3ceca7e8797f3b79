// Stand-in for the Unity engine (no renderer): yield instructions, Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		float _until = -1;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting { get { if (_until < 0) _until = Time.realtimeSinceStartup + waitTime; return Time.realtimeSinceStartup < _until; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> _p; public WaitUntil(Func<bool> predicate) { _p = predicate; } public override bool keepWaiting { get { return !_p(); } } }
	public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> _p; public WaitWhile(Func<bool> predicate) { _p = predicate; } public override bool keepWaiting { get { return _p(); } } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
		internal string methodName;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> _isDone = () => true;
		internal Func<float> _progress;
		public bool isDone { get { return _isDone(); } }
		public float progress { get { return _progress != null ? _progress() : (isDone ? 1f : 0f); } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
