// Stand-in for the Unity engine (no renderer): ParticleSystem as play state on the engine clock (no particles are simulated).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float _start, _pausedAt;
		bool _playing, _paused;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool isPaused { get { return _paused; } }
		// A non-looping system stops by itself once its duration has run.
		public bool isStopped { get { return !_paused && (!_playing || !loop && Time.time - _start >= duration); } }
		public bool isPlaying { get { return !_paused && !isStopped; } }

		public void Play() { _start = _paused ? _start + Time.time - _pausedAt : Time.time; _paused = false; _playing = true; }
		public void Stop() { _playing = _paused = false; }
		public void Pause() { if (isPlaying) { _paused = true; _pausedAt = Time.time; } }
	}
}
