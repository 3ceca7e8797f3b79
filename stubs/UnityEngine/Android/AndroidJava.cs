// Stand-in for the Unity engine (no renderer): the Android Java bridge as a stand-in device. No other app is installed
// (getLaunchIntentForPackage answers null) unless a test installs one, the time zone is fixed, calls are recorded and none throws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// Every call made through the bridge, as "Class.method(args)" (for hosts and tests).
		public static readonly List<string> Calls = new List<string>();
		public const string DeviceTimeZone = "Europe/Madrid";
		/// Packages a test has installed on the stand-in device (none by default).
		public static readonly HashSet<string> InstalledPackages = new HashSet<string>();
		readonly string _class;

		public AndroidJavaObject(string className, params object[] args) { _class = className; }

		public void Call(string methodName, params object[] args) { Answer(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }
		public T GetStatic<T>(string fieldName) { return (T)Answer(fieldName, null); }
		public void Dispose() { }

		object Answer(string member, object[] args)
		{
			var call = _class + "." + member + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a?.ToString() ?? "null")) + ")";
			Calls.Add(call);
			Debug.Log("[AndroidJava] " + call);
			switch (member)
			{
				case "currentActivity": return new AndroidJavaObject("android.app.Activity");
				case "getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "getDeviceTimeZone": return DeviceTimeZone;
				case "getLaunchIntentForPackage": return InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent", args[0]) : null;
				default: return null;
			}
		}
		public override string ToString() { return _class; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
