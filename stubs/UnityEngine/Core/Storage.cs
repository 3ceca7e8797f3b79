// Stand-in for the Unity engine (no renderer): PlayerPrefs kept in a file under persistentDataPath, Debug writing to standard output,
// Resources reading the game's Resources folder and objects the host registers, ScriptableObject and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> _values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (_values == null)
					_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return _values;
			}
		}
		/// <summary>
		/// Every set writes the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quitting.
		/// </summary>
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue; }
		/// <summary>
		/// A key stored with SetInt also reads back as a float here, whereas Unity keeps the types
		/// apart and gives the default.
		/// </summary>
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		internal static void Reload() { _values = null; }
	}

	public static class Debug
	{
		public static bool Quiet { get; set; } = Environment.GetEnvironmentVariable("UNITY_STANDIN_QUIET") == "1";
		public static readonly List<string> Lines = new List<string>();
		static void Write(string kind, object message)
		{
			var line = kind + message;
			lock (Lines) { Lines.Add(line); if (Lines.Count > 20000) Lines.RemoveRange(0, 10000); }
			if (!Quiet) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Cloner.InitSerializedFields(so);
			so.name = "";
			Engine.ScriptableObjects.Add(so);
			Messages.Call(so, "Awake", null);
			Messages.Call(so, "OnEnable", null);
			return so;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }
		public string text { get { var s = Encoding.UTF8.GetString(_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
		public override string ToString() { return text; }
	}

	public class ResourceRequest : AsyncOperation { internal Object _asset; public Object asset { get { return _asset; } } }

	public static class Resources
	{
		internal static readonly Dictionary<string, Func<Object>> Registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (_loaded.TryGetValue(path, out var cached) && cached && type.IsInstanceOfType(cached)) return cached;
			Object o = null;
			if (Registered.TryGetValue(path, out var make)) o = make();
			else
			{
				var file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Folder, path)))
					? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Folder, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null)
				{
					var bytes = File.ReadAllBytes(file);
					if (file.EndsWith(".png") && typeof(Texture2D).IsAssignableFrom(type)) { var t = new Texture2D(2, 2) { name = Path.GetFileName(path) }; t.LoadImage(bytes); o = t; }
					else o = new TextAsset(Path.GetFileName(path), bytes);
				}
			}
			if (o == null || !type.IsInstanceOfType(o)) return null;
			_loaded[path] = o;
			return o;
		}
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest();
			int frame = Time.frameCount;
			r._isDone = () => Time.frameCount > frame;
			// The asset is loaded at once and can be read before isDone turns true on the next
			// frame.
			r._asset = Load(path, type);
			return r;
		}
		/// Every live object of the type, active or not (assets that were never instantiated are not kept by the stand-in).
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.LiveObjects()) { if (type.IsInstanceOfType(go)) list.Add(go); list.AddRange(go._components.Where(c => !c._destroyed && type.IsInstanceOfType(c))); }
			return list.ToArray();
		}
		/// <summary>
		/// In this stub this only forgets the cached loads and frees nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { _loaded.Clear(); return new AsyncOperation(); }
		internal static void Reset() { _loaded.Clear(); Registered.Clear(); }
	}
}
