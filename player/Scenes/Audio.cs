using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The AudioManager as the first scene holds it: its group configs, the two background music channels and the voices channel.
		static partial void MakeAudioObjects()
		{
			Make<AudioManager>("AudioManager", null, am =>
			{
				am.audioGroupConfigs.Add(new AudioGroupConfig(AudioGroupDefs.SFX.ToString()));
				am.audioGroupConfigs.Add(new AudioGroupConfig(AudioGroupDefs.AMB.ToString()));
				am.backgroundAudioSourceA = Make<AudioSource>("BackgroundA", am.transform, s => s.playOnAwake = false);
				am.backgroundAudioSourceB = Make<AudioSource>("BackgroundB", am.transform, s => s.playOnAwake = false);
				am.voicesAudioSource = Make<AudioSource>("Voices", am.transform, s => s.playOnAwake = false);
			});
		}

		// The audio test scenes: a key mutes the effects and, after a wait, loads the other scene.
		static partial void RegisterAudioTestScenes()
		{
			EngineHost.RegisterScene("Scene01", () => MakeAudioTestScene<Scene01>("Scene01", "LayeredAudio01", s => { s.key = KeyCode.Space; s.scene = "Scene02"; }));
			EngineHost.RegisterScene("Scene02", () => MakeAudioTestScene<Scene02>("Scene02", "LayeredAudio02", s => { s.key = KeyCode.Space; s.scene = "Scene01"; }));
		}

		static void MakeAudioTestScene<T>(string name, string layered, System.Action<T> set) where T : Component
		{
			MakeCamera();
			Make(name, null, set);
			var audio = Make<AudioManagerPerScene>("SceneAudio");
			Make<AudioGroupLayered>(layered, audio.transform, g => g.layers = new[] { Clip(layered + "_base", 8f), Clip(layered + "_top", 8f) });
			Make<PlayAudioId>("Birds", audio.transform, p => { p.audioId = "birds"; p.clip = Clip("birds", 3f); p.loop = true; p.autoStart = true; });
		}

		/// A blank placeholder clip of the given length.
		public static AudioClip Clip(string name, float seconds)
		{
			return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
		}
	}
}
