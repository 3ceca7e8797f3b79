/*
 * Plays the dress-up scene through pointer gestures. Garments are dropped on the mommy and baby
 * puppets from two wardrobes, and each drop is read back from the sprites in the puppets' zones.
 * Pending points must appear only at the fifth distinct garment. DressUp completion events in
 * analytics are counted twice: once in the scene and once on going home. On the way, the test
 * switches the girl, takes off the hat and takes a saved photo.
 */
using System.Linq;
using GameAnalyticsSDK.Wrapper;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DressupTests : AppTest
	{
		/// <summary>
		/// Gives the sprite shown in a named zone of a puppet. It is null when nothing is worn
		/// there.
		/// </summary>
		static Sprite Zone(PuppetSetup puppet, string zone) { return puppet.puppetZoneList.Find(z => z.zone == zone).zoneRenderer.sprite; }

		// A garment of the scroll held, dragged onto a puppet and let go there; it comes back to the scroll.
		static void Drop(int garment, Vector2 to)
		{
			Vector2 from = GameScenes.DressupGarment(garment);
			EngineHost.PointerDown(from);
			// Ten moves, each at i/10 of the way, so the last move lands exactly on the target.
			// For example, i = 5 is the midpoint.
			for (int i = 1; i <= 10; i++) EngineHost.PointerMove(Vector2.Lerp(from, to, i / 10f));
			// The 0.6 s hold before release and the 1 s after it give the garment time to land and
			// go back to the scroll.
			EngineHost.RunSeconds(0.6f);
			EngineHost.PointerUp(to);
			EngineHost.RunSeconds(1f);
		}

		/// <summary>
		/// Counts only analytics records whose text begins with the DressUp completion prefix, so
		/// other progression events are not counted.
		/// </summary>
		static int Objectives() { return GA_Wrapper.Recorded.Count(e => e.ToString().StartsWith("Progression(Complete, DressUp")); }

		[Fact]
		public void Dressing_the_puppets_from_the_wardrobes_adds_the_scene_points_once_and_wins_on_going_home()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_DRESSUP);
			var scene = Scene<DressupScene>();
			var garments = scene.setup.garmentsController;
			var mommy = scene.setup.dressupMainActionZone.puppetSetup;
			var baby = scene.setup.dressupMainActionZone.puppetSetupBaby;
			var user = scene.userDataController;
			// The first wardrobe holds four garments. The scroll must have them all before any
			// index is used.
			Assert.True(EngineHost.RunUntil(() => garments.actionObjects.Count == 4, 2f));
			Assert.Equal("GirlAHair", Zone(mommy, "Head/Hair").name);

			Drop(0, GameScenes.DressupMommy);
			Drop(2, GameScenes.DressupMommy);
			Drop(2, GameScenes.DressupBaby);   // a mommy garment: not the baby's
			Assert.Equal("Top_Body/Top", Zone(mommy, "Body/Top").name);
			Assert.Equal("Hat_Head/Hat", Zone(mommy, "Head/Hat").name);
			Assert.Null(Zone(baby, "Head/Hat"));
			// By now the baby's animator has fired its Secondary trigger.
			Assert.Contains("Secondary", baby.puppetAnimator.firedTriggers);

			EngineHost.Tap(GameScenes.DressupWardrobe(1));
			Assert.True(EngineHost.RunUntil(() => garments.actionObjects.Count == 2, 2f));
			// The scroll needs time to settle after a wardrobe switch, because Drop reads the
			// garment positions.
			EngineHost.RunSeconds(1.5f);
			Assert.Equal("Romper", garments.actionObjects[0].GetComponent<DataToolConfigStatic>().id);
			Drop(0, GameScenes.DressupBaby);
			Drop(0, GameScenes.DressupBaby);   // the same garment again
			Drop(1, GameScenes.DressupBaby);
			Assert.Equal("Romper_Body/Suit", Zone(baby, "Body/Suit").name);
			// There are four distinct garments so far: mommy 0 and 2, the romper and the baby's
			// second garment. The repeated romper and the rejected mommy garment add nothing, so
			// no points are pending yet.
			Assert.False(user.ExistsPendingPoints(ScenesDefinitions.SCENE_DRESSUP));

			EngineHost.Tap(GameScenes.DressupWardrobe(0));
			EngineHost.RunSeconds(2.5f);
			Drop(1, GameScenes.DressupMommy);   // the fifth distinct garment
			// The fifth distinct garment puts 10 pending points on the scene.
			Assert.Equal(10, user.GetUserPendingPoints(ScenesDefinitions.SCENE_DRESSUP));
			Drop(3, GameScenes.DressupMommy);
			// The first completion is recorded in the scene itself.
			Assert.Equal(1, Objectives());

			EngineHost.Tap(GameScenes.DressupGirlB);
			Assert.Equal("GirlBHair", Zone(mommy, "Head/Hair").name);
			// Tapping the hat takes it off. The top, dropped earlier, stays on.
			EngineHost.Tap(GameScenes.DressupMommyHat);
			Assert.Null(Zone(mommy, "Head/Hat"));
			Assert.Equal("Top_Body/Top", Zone(mommy, "Body/Top").name);

			var photo = scene.setup.dressupMainActionZone.photoSessionManager;
			// The count is taken before the photo, so only the new screenshot is counted.
			int saved = ScreenshotManager.SavedPaths.Count;
			EngineHost.Tap(GameScenes.DressupPhoto);
			EngineHost.Tap(new Vector2(520, 210));   // confirmation OK
			Assert.True(EngineHost.RunUntil(() => ScreenshotManager.SavedPaths.Count == saved + 1, 5f));
			EngineHost.RunSeconds(2.5f);
			EngineHost.Tap(new Vector2(640, 360));   // the locator
			Assert.True(EngineHost.RunUntil(() => !photo.processingPhotoSession, 3f));
			EngineHost.RunSeconds(1f);

			EngineHost.Tap(GameScenes.TopHome);
			// Waiting the scene's win time plus 0.1 s lets the win object appear under the go-home
			// placeholder before Home loads.
			EngineHost.RunSeconds(scene.timeWin + 0.1f);
			Assert.Equal("Win(Clone)", scene.goHomePlaceholder.GetChild(0).name);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			// Going home records the second completion.
			Assert.Equal(2, Objectives());
			NoExceptions();
		}
	}
}
