// Stand-in for the Unity engine (no renderer): Animator without a controller graph. A state plays when Play names it (or a trigger
// of the same name is set, or an int parameter is set to a value the host links to it); its normalizedTime runs on the engine clock from
// the last Play over the state's length (1 s unless the host sets it). The host can attach StateMachineBehaviours, animation events
// fired at a state's end and a transition at its end.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string _name, _layer;
		public int fullPathHash { get; internal set; }
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) { return _name != null && (name == _name || name == _layer + "." + _name); }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		[Serializable] internal class StateDef { public string name; public float length = 1f; public string next; public List<string> endEvents = new List<string>(); }
		[Serializable] internal class Link { public string state; public StateMachineBehaviour behaviour; }
		[Serializable] internal class Run { public string state; public float start; public bool ended; }
		[Serializable] internal class Transition { public string parameter, state; public int value; }

		List<StateDef> _states = new List<StateDef>();
		List<Link> _behaviours = new List<Link>();
		List<Transition> _transitions = new List<Transition>();
		[NonSerialized] List<Run> _layers = new List<Run>();
		[NonSerialized] List<string> _fired = new List<string>();
		[NonSerialized] Dictionary<string, object> _params = new Dictionary<string, object>();
		static readonly List<Animator> _watched = new List<Animator>();
		static readonly Action _tick = Tick;

		/// Triggers set on this animator, in order (for hosts and tests).
		public IReadOnlyList<string> firedTriggers { get { return _fired; } }
		public int layerCount { get { return Math.Max(1, _layers.Count); } }

		public void SetStateLength(string state, float seconds) { Def(state, true).length = seconds; }
		/// An animation event at the state's end: the method is sent to the GameObject when normalizedTime passes 1.
		public void AddStateEndEvent(string state, string methodName) { Def(state, true).endEvents.Add(methodName); }
		/// A transition on exit time: when the state ends the animator goes on to the next state (e.g. "Angry" back to "Idle").
		public void AddExitTransition(string state, string next) { Def(state, true).next = next; }
		/// A transition of the controller graph: setting the int parameter to the value plays the state.
		public void AddTransition(string parameter, int value, string state) { _transitions.Add(new Transition { parameter = parameter, value = value, state = state }); }

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		// Without a normalizedTime a state already playing goes on; any other starts from the start.
		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0;
			var run = Layer(layer);
			if (float.IsNegativeInfinity(normalizedTime)) { if (run.state == stateName) return; normalizedTime = 0f; }
			run.state = stateName;
			run.start = Time.time - normalizedTime * Def(stateName, false).length;
			run.ended = false;
			if ((Def(stateName, false).endEvents.Count > 0 || Def(stateName, false).next != null) && !_watched.Contains(this)) _watched.Add(this);
			if (!Engine.InputHooks.Contains(_tick)) Engine.InputHooks.Add(_tick);
			foreach (var b in Behaviours(stateName)) b.OnStateEnter(this, Info(layer), layer);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Layer(layerIndex); return Info(layerIndex); }

		public void SetTrigger(string name)
		{
			_fired.Add(name);
			_params[name] = true;
			if (_states.Exists(s => s.name == name)) Play(name, 0, 0f);
		}
		public void ResetTrigger(string name) { _params.Remove(name); }
		public void SetBool(string name, bool value) { _params[name] = value; }
		public bool GetBool(string name) { return _params.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetInteger(string name, int value)
		{
			_params[name] = value;
			var t = _transitions.Find(x => x.parameter == name && x.value == value);
			if (t != null) Play(t.state, 0, 0f);
		}
		public int GetInteger(string name) { return _params.TryGetValue(name, out var v) && v is int i ? i : 0; }

		/// Back to no state with parameters cleared.
		public void Rebind() { _layers.Clear(); _params.Clear(); }

		StateDef Def(string name, bool create)
		{
			var d = _states.Find(s => s.name == name);
			if (d == null) { d = new StateDef { name = name }; if (create) _states.Add(d); }
			return d;
		}
		Run Layer(int i)
		{
			while (_layers.Count <= i) _layers.Add(new Run());
			return _layers[i];
		}
		IEnumerable<StateMachineBehaviour> Behaviours(string state)
		{
			foreach (var l in _behaviours.ToArray()) if ((l.state == null || l.state == state) && l.behaviour != null) yield return l.behaviour;
		}
		AnimatorStateInfo Info(int layer)
		{
			string layerName = layer == 0 ? "Base Layer" : "Layer " + layer;
			var run = layer < _layers.Count ? _layers[layer] : null;
			if (run == null || run.state == null) return new AnimatorStateInfo { _layer = layerName };
			float length = Def(run.state, false).length;
			return new AnimatorStateInfo
			{
				_name = run.state, _layer = layerName, length = length,
				fullPathHash = StringToHash(layerName + "." + run.state),
				normalizedTime = length > 0f ? (Time.time - run.start) / length : 1f
			};
		}

		static void Tick()
		{
			foreach (var a in _watched.ToArray())
			{
				if (a == null) { _watched.Remove(a); continue; }
				if (!a.isActiveAndEnabled) continue;
				for (int i = 0; i < a._layers.Count; i++)
				{
					var run = a._layers[i];
					if (run.state == null || run.ended || a.Info(i).normalizedTime < 1f) continue;
					run.ended = true;
					var def = a.Def(run.state, false);
					foreach (var m in def.endEvents) a.gameObject.SendMessage(m, SendMessageOptions.DontRequireReceiver);
					if (def.next != null && run.state == def.name) a.Play(def.next, i, 0f);
				}
			}
		}
	}
}
