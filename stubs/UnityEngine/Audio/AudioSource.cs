// Stand-in for the Unity engine (no sound): AudioSource. Playback is timed on the engine clock (unscaled time, as audio does not
// follow timeScale): a clip plays for its length over the pitch, then stops unless it loops; Pause freezes the position.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0 }

	public class AudioSource : Behaviour
	{
		bool _playing, _paused;
		float _pos, _mark;   // position in the clip (seconds) at clock time _mark
		float _volume = 1f, _pitch = 1f;

		public AudioClip clip { get; set; }
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public float pitch { get { return _pitch; } set { Rebase(); _pitch = value; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		public bool isPlaying { get { Rebase(); return _playing && !_paused; } }
		public float time { get { Rebase(); return _pos; } set { Rebase(); _pos = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f; } }

		// Brings the position up to the clock; a clip that is not looping ends at its length and goes back to the start.
		void Rebase()
		{
			float now = Time.unscaledTime;
			if (_playing && !_paused && clip != null)
			{
				float len = clip.length;
				_pos += (now - _mark) * _pitch;
				if (_pos >= len)
				{
					if (loop && len > 0f) _pos %= len;
					else { _playing = false; _pos = 0f; }
				}
			}
			_mark = now;
		}

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			Rebase();
			if (clip == null) return;
			if (!_paused) _pos = 0f;
			_playing = true;
			_paused = false;
		}
		public void Stop() { _playing = _paused = false; _pos = 0f; }
		public void Pause() { Rebase(); if (_playing) _paused = true; }
		public void UnPause() { Rebase(); _paused = false; }
	}
}
