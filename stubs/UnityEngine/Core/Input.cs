// Stand-in for the Unity engine (no renderer): Input, fed by the host's pointer and keys (one pointer, reported as mouse and as one touch).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static readonly List<(KeyCode key, bool down)> _queuedKeys = new List<(KeyCode, bool)>();
		static readonly List<(Vector2 pos, int kind)> _queuedPointer = new List<(Vector2, int)>();
		static bool _pointerHeld, _pointerDown, _pointerUp, _pointerMoved;
		static Vector2 _pointer, _lastPointer;

		public static Vector3 mousePosition { get { return _pointer; } }
		/// <summary>
		/// Stored only: in this stub there is never more than one touch, whatever the setting.
		/// </summary>
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKeyDown(KeyCode k) { return _down.Contains(k) || (k == KeyCode.Mouse0 && _pointerDown); }
		public static bool GetKeyUp(KeyCode k) { return _up.Contains(k) || (k == KeyCode.Mouse0 && _pointerUp); }
		/// <summary>
		/// Only button 0 can ever be held in this stub, so any other button gives false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _pointerHeld; }

		public static int touchCount { get { return _pointerHeld || _pointerUp ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the single pointer is always described, whereas Unity throws
		/// for an index outside touchCount.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			return new Touch { position = _pointer,
				phase = _pointerDown ? TouchPhase.Began : _pointerUp ? TouchPhase.Ended : _pointerMoved ? TouchPhase.Moved : TouchPhase.Stationary };
		}
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

		internal static bool pointerHeld { get { return _pointerHeld; } }
		internal static bool pointerDown { get { return _pointerDown; } }
		internal static bool pointerUp { get { return _pointerUp; } }

		internal static void QueueKey(KeyCode k, bool down) { _queuedKeys.Add((k, down)); }
		internal static void QueuePointer(Vector2 pos, int kind) { _queuedPointer.Add((pos, kind)); }

		// One queued pointer event and all queued key events take effect per frame, so down, move and up are seen in turn.
		internal static void BeginFrame()
		{
			foreach (var (k, down) in _queuedKeys) { if (down) { _held.Add(k); _down.Add(k); } else { _held.Remove(k); _up.Add(k); } }
			_queuedKeys.Clear();
			_lastPointer = _pointer;
			if (_queuedPointer.Count > 0)
			{
				var (pos, kind) = _queuedPointer[0];
				_queuedPointer.RemoveAt(0);
				_pointer = pos;
				_pointerMoved = pos != _lastPointer;
				if (kind == 0) { _pointerDown = true; _pointerHeld = true; }
				else if (kind == 2) { _pointerUp = true; _pointerHeld = false; }
			}
		}
		internal static void EndFrame() { _down.Clear(); _up.Clear(); _pointerDown = _pointerUp = _pointerMoved = false; }
		internal static void Reset() { _held.Clear(); EndFrame(); _queuedKeys.Clear(); _queuedPointer.Clear(); _pointerHeld = false; _pointer = _lastPointer = Vector2.zero; }
	}
}
