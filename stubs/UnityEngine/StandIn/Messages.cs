// Stand-in for the Unity engine (no renderer): finds and calls MonoBehaviour messages by name through reflection, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> _cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo[] Find(Type type, string name)
		{
			if (_cache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && SameParams(x, m)))
						list.Add(m);
			return _cache[(type, name)] = list.ToArray();
		}
		static bool SameParams(MethodInfo a, MethodInfo b)
		{
			var pa = a.GetParameters(); var pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		internal static bool Has(Type type, string name) { return Find(type, name).Length > 0; }

		/// <summary>
		/// With no argument, a method taking one parameter is picked before a parameterless one and
		/// is given null or a default value, so an Update(int) runs in this stub, while Unity
		/// reports that Update cannot take parameters.
		/// </summary>
		static MethodInfo Pick(MethodInfo[] methods, object arg)
		{
			MethodInfo none = null;
			foreach (var m in methods)
			{
				var ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				if (ps.Length == 0) none = none ?? m;
			}
			if (arg == null) foreach (var m in methods) if (m.GetParameters().Length == 1) return m;
			return none;
		}

		/// Calls the named method; returns its result. Exceptions are logged, as the engine does.
		internal static object Call(object target, string name, object arg)
		{
			var m = Pick(Find(target.GetType(), name), arg);
			if (m == null) return null;
			return Invoke(target, m, arg);
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Engine.Report(e.InnerException ?? e); return null; }
		}

		/// Sends a message: true when the target has such a method. A returned IEnumerator runs as a coroutine.
		internal static bool Send(MonoBehaviour target, string name, object arg, bool startCoroutine)
		{
			var m = Pick(Find(target.GetType(), name), arg);
			if (m == null) return false;
			var r = Invoke(target, m, arg);
			if (startCoroutine && r is IEnumerator e) target.StartCoroutine(e);
			return true;
		}
	}
}
