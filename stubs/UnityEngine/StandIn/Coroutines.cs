// Stand-in for the Unity engine (no renderer): coroutine scheduler (yield null, WaitForSeconds, end of frame, fixed update, nested routines, async operations) and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
	internal static class Coroutines
	{
		internal enum Phase { Frame, Fixed, EndOfFrame }
		static readonly List<Coroutine> _running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner._destroyed)
			{
				// This stub logs the inactive-object case as a warning; Unity reports the same
				// text as an error.
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			_running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in _running.Where(c => c.owner == (object)owner && which(c)).ToArray()) { co.done = true; _running.Remove(co); }
		}
		internal static void Clear() { _running.Clear(); }

		static bool Ready(Coroutine co, Phase phase)
		{
			switch (co.wait)
			{
				case null: return phase == Phase.Frame && co.frame < Time.frameCount;
				case WaitForSeconds w: return phase == Phase.Frame && Time.time >= co.until;
				case WaitForEndOfFrame e: return phase == Phase.EndOfFrame;
				case WaitForFixedUpdate f: return phase == Phase.Fixed;
				case Coroutine c: return phase == Phase.Frame && c.done;
				case AsyncOperation a: return phase == Phase.Frame && a.isDone;
				default: return phase == Phase.Frame && co.frame < Time.frameCount;
			}
		}

		internal static void Resume(Phase phase)
		{
			foreach (var co in _running.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null || co.owner._destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; _running.Remove(co); continue; }
				if (Ready(co, phase)) Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); Finish(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				var cur = top.Current;
				co.frame = Time.frameCount;
				if (cur is IEnumerator nested && !(cur is Coroutine)) { co.stack.Push(nested); continue; }
				co.wait = cur is YieldInstruction ? cur : null;
				if (cur is WaitForSeconds ws) co.until = Time.time + ws.seconds;
				else if (cur is Coroutine c && c.done) { continue; }
				return;
			}
		}
		static void Finish(Coroutine co) { co.done = true; _running.Remove(co); }
	}

	internal static class Invokes
	{
		class Entry { public MonoBehaviour owner; public string name; public float time; public float repeat; }
		static readonly List<Entry> _entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string name, float delay, float repeat) { _entries.Add(new Entry { owner = owner, name = name, time = Time.time + delay, repeat = repeat }); }
		internal static void Cancel(MonoBehaviour owner, string name) { _entries.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name)); }
		internal static void Clear() { _entries.Clear(); }
		internal static void Run()
		{
			foreach (var e in _entries.Where(x => x.time <= Time.time).OrderBy(x => x.time).ToArray())
			{
				if (!_entries.Contains(e)) continue;
				if (e.owner._destroyed) { _entries.Remove(e); continue; }
				if (e.repeat > 0) e.time += e.repeat; else _entries.Remove(e);
				if (e.owner.gameObject.activeInHierarchy || e.repeat <= 0) Messages.Call(e.owner, e.name, null);
			}
		}
	}
}
