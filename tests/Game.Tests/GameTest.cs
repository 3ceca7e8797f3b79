using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test is a fresh start of the game: an empty engine, its own save folder and the game's static state as a new process has it.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
			Debug.Quiet = true;
			Restart();
		}

		/// The program stops and starts again: engine emptied, game statics as at start; saved data stays on disk.
		protected static void Restart()
		{
			EngineHost.Reset();
			foreach (var type in typeof(com.CYNORIX.GameManagerFramework.GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				var statics = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
				if (statics.Length == 0) continue;
				foreach (var f in statics) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				// Reflection's Invoke of a type initializer that already ran does nothing: its code is called directly
				if (type.TypeInitializer != null) unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
			}
		}

		public virtual void Dispose()
		{
			EngineHost.Reset();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}

		protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

		protected static void NoExceptions() { Assert.Empty(EngineHost.Exceptions); }
	}
}
