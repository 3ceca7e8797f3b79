// Stand-in for the Unity engine (no sound): AudioClip, sample data described by its count, channels and frequency only.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		AudioClip() { }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		// Seconds: samples per channel over the sample rate.
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}
}
