// Stand-in for the Unity engine (no renderer): Instantiate. Clones a GameObject hierarchy, copies each component's serialized fields
// (the engine's own components: all their state) and remaps references that point inside the clone, as prefabs are instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly EngineAssembly = typeof(Object).Assembly;
		static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// Here the clone is memberwise: list, array and class fields stay shared with the
				// original and unserialized fields are copied; Unity copies only serialized data,
				// into new lists and arrays.
				var copy = (Object)MemberwiseCloneMethod.Invoke(original, null);
				copy._destroyed = false; copy._destroyQueued = false;
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so) { Engine.ScriptableObjects.Add(so); Messages.Call(so, "Awake", null); Messages.Call(so, "OnEnable", null); }
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool asset = Engine.BuildingAsset;
			Engine.BeginDefer();
			GameObject root;
			try
			{
				root = CloneObjects(srcGo, map);
				root.name = srcGo.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component sc)
					{
						CopyFields(sc, (Component)pair.Value, map);
						if (sc is Behaviour sb) ((Behaviour)pair.Value)._enabled = sb._enabled;
					}
				var rt = root.transform;
				// worldPositionStays is ignored: the clone keeps its local pose under parent,
				// unlike Unity, which keeps the world pose when it is true.
				if (parent != null) rt.SetParent(parent, false);
				if (position.HasValue) rt.position = position.Value;
				if (rotation.HasValue) rt.rotation = rotation.Value;
				if (!asset) ActivateTree(root);
			}
			finally { Engine.EndDefer(); }
			return original is Component oc ? (Object)map[oc] : root;
		}

		static void ActivateTree(GameObject go)
		{
			if (go.activeInHierarchy) foreach (var c in go._components) if (!c._awoken) Engine.ActivationChanged(go, false);
		}

		static GameObject CloneObjects(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst._activeSelf = src._activeSelf;
			map[src] = dst;
			if (src.transform.GetType() != dst.transform.GetType()) Engine.ReplaceTransform(dst, src.transform.GetType());
			map[src.transform] = dst.transform;
			foreach (var c in src._components)
				if (!(c is Transform) && !c._destroyed) map[c] = Engine.Attach(dst, c.GetType(), true);
			foreach (var ch in src.transform._children)
			{
				var cc = CloneObjects(ch.gameObject, map);
				cc.transform._parent = dst.transform;
				dst.transform._children.Add(cc.transform);
			}
			return dst;
		}

		static bool IsEngineBookkeeping(FieldInfo f)
		{
			var t = f.DeclaringType;
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || (t == typeof(Transform) && (f.Name == "_parent" || f.Name == "_children"));
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Flags))
				{
					if (f.IsLiteral || f.IsInitOnly || IsEngineBookkeeping(f) || !Serialized(f)) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map));
				}
		}

		// The engine's serializer gives a new component's serialized fields their default objects: empty strings, arrays and lists, and
		// instances of serializable classes (such as events), so they are never null.
		internal static void InitSerializedFields(object o)
		{
			for (var t = o.GetType(); t != null && t.Assembly != EngineAssembly; t = t.BaseType)
				foreach (var f in t.GetFields(Flags))
				{
					if (f.IsLiteral || f.IsInitOnly || !Serialized(f) || f.GetValue(o) != null) continue;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(o, Activator.CreateInstance(ft));
				}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized) return false;
			if (f.DeclaringType.Assembly == EngineAssembly) return true;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays of arrays and lists of lists count as serialized here; Unity does not
			// serialize nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
			// Dictionaries pass here, as .NET marks them serializable; Unity does not serialize
			// them.
			return t.IsSerializable || t.Assembly == EngineAssembly && t.IsValueType;
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			// Fields sharing one plain object share one copy here; Unity serializes it by value,
			// once per field.
			if (map.TryGetValue(v, out var seen)) return seen;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in (IList)v) nl.Add(CloneValue(e, map));
				return nl;
			}
			if (t.IsValueType && t.Assembly == EngineAssembly) return v;
			if (!t.IsSerializable && t.Assembly != EngineAssembly) return v;
			if (!t.IsSerializable) return v;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
