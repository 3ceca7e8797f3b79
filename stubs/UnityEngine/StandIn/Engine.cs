// Stand-in for the Unity engine (no renderer): object registry, lifecycle messages in Unity's order, the frame loop, destruction and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
	internal static class Engine
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
		static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly List<(float time, Action action)> _timers = new List<(float, Action)>();
		static readonly List<Component> _pendingAwake = new List<Component>();
		static int _deferDepth;
		internal static bool BuildingAsset;
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<string> SceneOrder = new List<string>();
		internal static string ActiveScene = "";
		internal static int ActiveSceneIndex = -1;
		static string _pendingScene;
		internal static readonly List<Action> FixedStepHooks = new List<Action>();
		internal static readonly List<Action> InputHooks = new List<Action>();
		internal static readonly List<Exception> Exceptions = new List<Exception>();
		internal static event Action<string> SceneLoaded;

		internal static IEnumerable<GameObject> LiveObjects() { return _objects.Where(g => !g._destroyed && !g._isAsset).ToArray(); }
		internal static void Register(GameObject go) { if (!go._isAsset) _objects.Add(go); }
		internal static void Report(Exception e) { Exceptions.Add(e); Debug.LogException(e); }

		internal static Component Attach(GameObject go, Type type, bool lifecycle)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Cloner.InitSerializedFields(c);
			c._gameObject = go;
			go._components.Add(c);
			if (c is MonoBehaviour mb && !go._isAsset) _behaviours.Add(mb);
			if (!lifecycle || go._isAsset) return c;
			if (_deferDepth > 0) _pendingAwake.Add(c); else Wake(c);
			return c;
		}

		internal static Transform ReplaceTransform(GameObject go, Type type)
		{
			var old = go.transform;
			var t = (Transform)Activator.CreateInstance(type, true);
			t._gameObject = go;
			go._components[go._components.IndexOf(old)] = t;
			t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
			t._parent = old._parent;
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = t;
			t._children.AddRange(old._children);
			foreach (var ch in old._children) ch._parent = t;
			go.transform = t;
			return t;
		}

		internal static void BeginDefer() { _deferDepth++; }
		internal static void EndDefer()
		{
			if (--_deferDepth > 0) return;
			while (_pendingAwake.Count > 0)
			{
				var batch = _pendingAwake.ToArray();
				_pendingAwake.Clear();
				foreach (var c in batch) Wake(c);
			}
		}

		// Awake when the object is active in the hierarchy, then OnEnable when the behaviour is enabled.
		static void Wake(Component c)
		{
			if (c._destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
			var mb = c as MonoBehaviour;
			if (mb == null) { c._awoken = true; return; }
			if (!mb._awoken) { mb._awoken = true; Messages.Send(mb, "Awake", null, false); }
			if (mb.enabled && !mb._onEnableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy) { mb._onEnableCalled = true; Messages.Send(mb, "OnEnable", null, false); }
		}
		static void Disable(MonoBehaviour mb)
		{
			if (!mb._onEnableCalled) return;
			mb._onEnableCalled = false;
			Messages.Send(mb, "OnDisable", null, false);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (var ch in go.transform._children.ToArray())
				foreach (var g in Subtree(ch.gameObject)) yield return g;
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (go._isAsset || go._destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (var g in Subtree(go).ToArray())
			{
				if (now && g.activeInHierarchy) { foreach (var c in g._components.ToArray()) if (_deferDepth > 0 && !c._awoken) { if (!_pendingAwake.Contains(c)) _pendingAwake.Add(c); } else Wake(c); }
				else if (!now)
					foreach (var c in g._components.ToArray())
						if (c is MonoBehaviour mb) { Disable(mb); Coroutines.Stop(mb, x => true); }
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || mb.gameObject._isAsset || !mb.gameObject.activeInHierarchy || mb._destroyed) return;
			if (!mb._awoken && _deferDepth > 0) return;
			if (mb.enabled) Wake(mb); else Disable(mb);
		}

		internal static void After(float delay, Action action) { _timers.Add((Time.time + delay, action)); }

		internal static void QueueDestroy(Object o) { if (!o._destroyQueued) { o._destroyQueued = true; _destroyQueue.Add(o); } }

		/// <summary>
		/// Destroying a Transform here destroys its whole GameObject; Unity refuses it, logging
		/// that destroying the transform component is not permitted.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			if (o is GameObject go)
			{
				var all = Subtree(go).ToArray();
				foreach (var g in all) foreach (var c in g._components.OfType<MonoBehaviour>().ToArray()) Disable(c);
				foreach (var g in all) foreach (var c in g._components.ToArray()) DestroyComponent(c, false);
				foreach (var g in all) g._destroyed = true;
				if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
				_objects.RemoveAll(x => x._destroyed);
			}
			else if (o is Transform) DestroyNow(((Transform)o).gameObject);
			else if (o is Component c) { if (c is MonoBehaviour mb) Disable(mb); DestroyComponent(c, true); }
			else
			{
				if (o is ScriptableObject so) { Messages.Call(so, "OnDisable", null); Messages.Call(so, "OnDestroy", null); ScriptableObjects.Remove(so); }
				o._destroyed = true;
			}
		}
		static void DestroyComponent(Component c, bool remove)
		{
			if (c._destroyed) return;
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb, x => true);
				Invokes.Cancel(mb, null);
				if (mb._awoken) Messages.Send(mb, "OnDestroy", null, false);
				_behaviours.Remove(mb);
			}
			c._destroyed = true;
			if (remove) c.gameObject._components.Remove(c);
		}

		static bool Runs(MonoBehaviour mb) { return !mb._destroyed && mb._awoken && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy; }
		static void Broadcast(string message, object arg = null)
		{
			// As in the engine, the frame messages wait for Start: a behaviour woken during this frame's Update gets its Start next frame
			bool frame = message.EndsWith("Update");
			foreach (var mb in _behaviours.ToArray()) if (Runs(mb) && (mb._started || !frame) && Messages.Has(mb.GetType(), message)) Messages.Send(mb, message, arg, false);
		}
		static void RunStarts()
		{
			foreach (var mb in _behaviours.ToArray())
				if (!mb._started && Runs(mb)) { mb._started = true; Messages.Send(mb, "Start", null, true); }
		}

		internal static void RequestScene(string name) { _pendingScene = name; }
		internal static void SendToAll(string message, object arg) { Broadcast(message, arg); }

		internal static void LoadSceneNow(string name, Action moreRootObjects = null)
		{
			_pendingScene = null;
			if (!Scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not known to the engine stand-in."); return; }
			foreach (var go in LiveObjects().Where(g => g.transform.parent == null && !g._dontDestroyOnLoad)) DestroyNow(go);
			foreach (var o in _destroyQueue.ToArray()) DestroyNow(o);
			_destroyQueue.Clear();
			bool first = ActiveScene == "";
			ActiveScene = name;
			Time.levelLoadTime = Time.time;
			ActiveSceneIndex = SceneOrder.IndexOf(name);
			BeginDefer();
			try { moreRootObjects?.Invoke(); build(); } finally { EndDefer(); }
			// As the engine does, the old message is not sent for the first scene the program loads
			if (!first) Broadcast("OnLevelWasLoaded", ActiveSceneIndex);
			SceneLoaded?.Invoke(name);
		}

		internal static void Frame(float dt)
		{
			if (_pendingScene != null) LoadSceneNow(_pendingScene);
			Time.Advance(dt);
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.BeginFixed();
				RunStarts();
				Broadcast("FixedUpdate");
				foreach (var h in FixedStepHooks.ToArray()) h();
				Coroutines.Resume(Coroutines.Phase.Fixed);
				Time.EndFixed();
			}
			Input.BeginFrame();
			foreach (var h in InputHooks.ToArray()) h();
			RunStarts();
			Broadcast("Update");
			Invokes.Run();
			foreach (var t in _timers.Where(t => t.time <= Time.time).ToArray()) { _timers.Remove(t); t.action(); }
			Coroutines.Resume(Coroutines.Phase.Frame);
			Broadcast("LateUpdate");
			// Destroyed objects are gone before rendering, so before end-of-frame coroutines; those destroyed there go after them
			FlushDestroyed();
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			FlushDestroyed();
			Input.EndFrame();
		}

		static void FlushDestroyed()
		{
			while (_destroyQueue.Count > 0)
			{
				var batch = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
		}

		internal static void Reset()
		{
			foreach (var go in LiveObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
			_objects.Clear(); _behaviours.Clear(); ScriptableObjects.Clear(); _destroyQueue.Clear(); _timers.Clear(); _pendingAwake.Clear();
			_deferDepth = 0; BuildingAsset = false; Scenes.Clear(); SceneOrder.Clear(); ActiveScene = ""; ActiveSceneIndex = -1; _pendingScene = null;
			FixedStepHooks.Clear(); InputHooks.Clear(); Exceptions.Clear(); SceneLoaded = null;
			Coroutines.Clear(); Invokes.Clear();
		}
	}
}
