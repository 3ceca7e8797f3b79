/*
 * Drives the audio manager in engine-stepped tests: each test starts a scene, advances simulated
 * time with EngineHost, and checks the volume, pitch, clip and play state of AudioSource
 * components. StartIn loads a scene and hands back the manager singleton. SourceOf finds a source
 * by its clip's name. The tests cover the scene-change key, group fades and music cross-fades,
 * mute kept across a restart, group pitch with pause and resume, the voices channel, and per-scene
 * audio layers.
 */
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class AudioTests : GameTest
	{
		/// <summary>
		/// The single Step runs one frame after the scene starts and before AudioManager.Instance
		/// is read.
		/// </summary>
		static AudioManager StartIn(string scene)
		{
			GameScenes.Start(scene);
			EngineHost.Step();
			return AudioManager.Instance;
		}

		static AudioSource SourceOf(string clip)
		{
			// False sorts before true, so a playing source wins over a stopped one with the same
			// clip name; the result is null when nothing matches.
			return Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == clip).OrderBy(s => !s.isPlaying).FirstOrDefault();
		}

		[Fact]
		public void Scene_key_mutes_and_frees_effects_then_loads_the_other_scene_and_back()
		{
			var manager = StartIn("Scene01");
			var birds = SourceOf("birds");
			Assert.True(birds.isPlaying);
			Assert.Equal(1f, birds.volume);

			// After 1.1 s the effects are silenced but loading has not yet begun; one more second
			// starts the load, and by then the birds' clip has been freed.
			EngineHost.PressKey(KeyCode.Space);
			EngineHost.RunSeconds(1.1f);
			Assert.Equal(0f, birds.volume);
			Assert.Equal(0f, SourceOf("LayeredAudio01_base").volume);
			Assert.False(GameManager.Instance.isLoading);

			EngineHost.RunSeconds(1f);
			Assert.True(GameManager.Instance.isLoading);
			Assert.Null(birds.clip);
			var cover = Find<Loading>().canvasGroup;
			Assert.True(cover.gameObject.activeSelf);

			// RunUntil returns false on timeout, so the assert fails if Scene02 does not load
			// within 3 s; the next 2.5 s let the loading cover hide.
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Scene02", 3f));
			EngineHost.RunSeconds(2.5f);
			Assert.False(cover.gameObject.activeSelf);
			Assert.IsType<Scene02>(GameManager.Instance.currentScene);
			// Only the new scene's layered group remains among the private groups.
			Assert.Equal("LayeredAudio02", Assert.Single(manager.privateAudioGroups).name);
			Assert.Equal(1f, SourceOf("birds").volume);

			EngineHost.PressKey(KeyCode.Space);
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Scene01", 4f));
			NoExceptions();
		}

		[Fact]
		public void AudioManager_fades_groups_cross_fades_music_and_keeps_mute_after_restart()
		{
			var manager = StartIn("Scene01");
			var wind = manager.PlaySound(GameScenes.Clip("wind", 20f), AudioGroupDefs.AMB.ToString(), 0.8f, 1f, true);
			// wind was played at 0.8, and the group fades to 0.5 over 2 s; halfway the group is
			// near 0.75, so 0.8 × 0.75 ≈ 0.6.
			manager.SetGroupVolume(AudioGroupDefs.AMB.ToString(), 0.5f, 2f);
			EngineHost.RunSeconds(1f);
			Assert.InRange(wind.volume, 0.55f, 0.65f);
			EngineHost.RunSeconds(1.1f);
			// After 2.1 s the fade is over: 0.8 × 0.5 = 0.4, compared to three decimals.
			Assert.Equal(0.4f, wind.volume, 3);

			var a = manager.backgroundAudioSourceA;
			var b = manager.backgroundAudioSourceB;
			manager.PlayBackgroundMusic(GameScenes.Clip("songA", 60f), true);
			// 3.6 s lets the first song's fade-in finish at full volume.
			EngineHost.RunSeconds(3.6f);
			Assert.True(a.isPlaying);
			Assert.Equal(1f, a.volume);
			manager.PlayBackgroundMusic(GameScenes.Clip("songB", 60f), true);
			// 1.75 s into the change, A is about half faded and B has not started: the old song
			// fades out before the new one plays on the other source.
			EngineHost.RunSeconds(1.75f);
			Assert.InRange(a.volume, 0.4f, 0.6f);
			Assert.False(b.isPlaying);
			EngineHost.RunSeconds(2f);
			Assert.False(a.isPlaying);
			Assert.True(b.isPlaying);
			Assert.Equal("songB", b.clip.name);
			manager.StopBackgroundMusic();
			EngineHost.RunSeconds(3.6f);
			manager.Pause();
			manager.Resume();   // a stopped song stays stopped
			Assert.False(b.isPlaying);
			// a new song cuts the fade short: the old one stops
			manager.PlayBackgroundMusic(GameScenes.Clip("songA", 60f), true);
			EngineHost.RunSeconds(3.6f);
			manager.PlayBackgroundMusic(GameScenes.Clip("songB", 60f), true);
			EngineHost.RunSeconds(1f);
			manager.PlayBackgroundMusic(GameScenes.Clip("songC", 60f), true);
			// After the interrupted fade, the third song ends up on source A and B is stopped.
			EngineHost.RunSeconds(8f);
			Assert.False(b.isPlaying);
			Assert.True(a.isPlaying);
			Assert.Equal("songC", a.clip.name);

			// Mute applies to sources already playing, and the mute state survives Restart: the
			// new scene's birds start muted.
			manager.Mute();
			Assert.True(wind.mute);
			Restart();
			manager = StartIn("Scene01");
			Assert.True(manager.isMute);
			Assert.True(SourceOf("birds").mute);
			NoExceptions();
		}

		[Fact]
		public void Group_pitch_shortens_a_sound()
		{
			var manager = StartIn("Scene01");
			manager.Stop(AudioGroupDefs.SFX.ToString());
			// At pitch 2 the 2-second pop lasts 1 s of game time.
			manager.SetGroupPitch(AudioGroupDefs.SFX.ToString(), 2f);
			var pop = manager.PlaySound(GameScenes.Clip("pop", 2f), AudioGroupDefs.SFX.ToString(), 1f, 1f, false);
			Assert.Equal(2f, pop.pitch);

			// 0.5 s played, then 2 s paused without advancing; after Resume, 0.4 s more (0.9 s)
			// still plays and 0.2 s more (1.1 s) has ended it.
			EngineHost.RunSeconds(0.5f);
			manager.Pause();
			EngineHost.RunSeconds(2f);
			Assert.False(pop.isPlaying);
			manager.Resume();
			Assert.True(pop.isPlaying);
			EngineHost.RunSeconds(0.4f);
			Assert.True(pop.isPlaying);
			EngineHost.RunSeconds(0.2f);
			Assert.False(pop.isPlaying);
		}

		[Fact]
		public void Voices_play_one_at_a_time_at_master_volume_and_not_while_inactive()
		{
			var manager = StartIn("Scene01");
			manager.SetMasterVolume(0.5f);
			// The second call is ignored while "hello" plays; its volume is 0.8 × master 0.5 =
			// 0.4.
			manager.PlayVoices(GameScenes.Clip("hello", 1f), 0.8f, 1f);
			manager.PlayVoices(GameScenes.Clip("bye", 1f), 1f, 1f);
			Assert.Equal("hello", manager.voicesAudioSource.clip.name);
			Assert.Equal(0.4f, manager.voicesAudioSource.volume, 3);

			// 1.1 s outlasts the 1-second clip, and Resume does not restart a finished voice.
			EngineHost.RunSeconds(1.1f);
			Assert.False(manager.isVoicesPlaying);
			manager.Pause();
			manager.Resume();
			Assert.False(manager.isVoicesPlaying);
			manager.isVoicesActive = false;
			manager.PlayVoices(GameScenes.Clip("bye", 1f), 1f, 1f);
			Assert.False(manager.isVoicesPlaying);

			manager.FreeResources(AudioGroupConst.AUDIOGROUP_VOICES);
			Assert.Null(manager.voicesAudioSource.clip);
		}

		[Fact]
		public void Scene_audio_plays_by_id_and_adds_layers_in_step()
		{
			var manager = StartIn("Scene01");
			var sceneAudio = Find<AudioManagerPerScene>();
			// SFX is stopped first, so any playing birds source comes from PlayAudio.
			manager.Stop(AudioGroupDefs.SFX.ToString());
			sceneAudio.PlayAudio("birds");
			Assert.True(SourceOf("birds").isPlaying);
			sceneAudio.StopAudio("birds");
			Assert.False(SourceOf("birds").isPlaying);

			var bottom = SourceOf("LayeredAudio01_base");
			// Waiting 1.5 s moves the base layer forward, so the added top layer must start at the
			// base's time to match it.
			EngineHost.RunSeconds(1.5f);
			sceneAudio.AddAudioLayer();
			var top = SourceOf("LayeredAudio01_top");
			Assert.True(top.isPlaying);
			Assert.Equal(bottom.time, top.time, 3);
			// A duration of 0 applies the group volume at once.
			manager.SetGroupVolume("LayeredAudio01", 0.5f, 0f);
			Assert.Equal(0.5f, top.volume);

			sceneAudio.RemoveAudioLayer();
			Assert.False(top.isPlaying);
			Assert.True(bottom.isPlaying);
		}
	}
}
