// Stand-in for the Unity engine (no renderer): UnityEvent and UnityAction. Listeners added in code are not serialized, so an
// instantiated copy gets its own event without them; persistent listeners (scene and prefab data: a target object and a method
// name) are serialized, so a copy calls the method on its own copy of the target.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] List<Delegate> _listeners = new List<Delegate>();
		List<Delegate> Listeners { get { return _listeners ?? (_listeners = new List<Delegate>()); } }
		protected void Add(Delegate call) { Listeners.Add(call); }
		protected void Remove(Delegate call) { Listeners.RemoveAll(d => d.Equals(call)); }
		public void RemoveAllListeners() { Listeners.Clear(); }
		// In the order added; a listener added or removed during Invoke counts from the next Invoke.
		protected Delegate[] Calls { get { return Listeners.ToArray(); } }

		[Serializable] class PersistentCall { public Object target; public string methodName; }
		List<PersistentCall> _persistentCalls = new List<PersistentCall>();
		protected void AddPersistent(Delegate call) { _persistentCalls.Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name }); }
		// Persistent calls run before the ones added in code, as in the engine; a destroyed target is skipped.
		protected void InvokePersistent()
		{
			foreach (var p in _persistentCalls.ToArray())
				if (p.target != null) ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), p.target, p.methodName))();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		/// Stand-in for the editor's UnityEventTools.AddPersistentListener: a listener saved with the scene or prefab (call on a component).
		public void AddPersistentListener(UnityAction call) { AddPersistent(call); }
		public void Invoke() { InvokePersistent(); foreach (UnityAction a in Calls) a(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls) a(arg0); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Calls) a(arg0, arg1); }
	}
}
