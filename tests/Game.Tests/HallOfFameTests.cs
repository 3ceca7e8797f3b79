/*
 * Opens the hall of fame from Home's points counter and checks its fame objects. All start locked,
 * and their price tags come from the game config. An object the player cannot afford plays its
 * no-points animation and sound and opens no popup. An affordable object is bought through a popup
 * that spends its price and stays unlocked after a restart. Cancelling the popup spends and
 * unlocks nothing.
 */
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class HallOfFameTests : AppTest
	{
		/// <summary>
		/// The index is zero-based and the names are one-based with two digits: Fame(0) finds
		/// "FameObject01" and Fame(3) finds "FameObject04".
		/// </summary>
		static HallOfFameFameObjectSetup Fame(int i) { return GameObject.Find("FameObject" + (i + 1).ToString("00")).GetComponent<HallOfFameFameObjectSetup>(); }
		/// <summary>
		/// Checks only animator layer 0.
		/// </summary>
		static bool State(Animator a, string name) { return a.GetCurrentAnimatorStateInfo(0).IsName(name); }

		// Home's points counter loads the scene; it is set up once the prices are shown
		void OpenFromHome()
		{
			Go(ScenesDefinitions.SCENE_HOME);
			EngineHost.Tap(GameScenes.TopPoints);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HALLOFFAME), 10f));
			// The first price tag reads "0" until the prices are shown. Waiting for a different
			// value keeps the reads below off the unset tags.
			Assert.True(EngineHost.RunUntil(() => Scene<HallOfFameScene>().currentState is HallOfFameInitState && Fame(0).prizeText.text != "0", 2f));
		}

		[Fact]
		public void Affordable_fame_object_is_bought_through_the_popup_for_its_config_price_and_stays_unlocked_after_a_restart_unaffordable_plays_No_Points()
		{
			StartAtTitle();
			var prices = (GameConfigManager)GameManager.Instance.GameConfigManager;
			// The price is read from the config before the scene opens. Both the object's tag and
			// the popup must show this same number.
			int p2 = prices.GetObjectPrize("FameObject02");
			OpenFromHome();
			var scene = Scene<HallOfFameScene>();
			var user = scene.userDataController;
			int points = user.GetUserPoints();   // a fresh save's 40: enough for 01..03, not for 04
			Assert.Equal(p2.ToString(), Fame(1).prizeText.text);
			Assert.True(Enumerable.Range(0, AppDefinitions.NUMBER_OF_HALLOFFAMES_OBJECTS).All(i => State(Fame(i).animator, HallOfFameFameObjectSetup.ANIM_LOCK)));
			// Object 03's price indicator is still on and 04's is off, which matches the 40
			// points.
			Assert.False(State(Fame(2).animatorPrize, "FameObjectPrizeOff"));
			Assert.True(State(Fame(3).animatorPrize, "FameObjectPrizeOff"));

			EngineHost.Tap(GameScenes.FameObjectScreen(3));
			Assert.True(State(Fame(3).animator, HallOfFameFameObjectSetup.ANIM_NOPOINTS));
			Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "No_Points");
			Assert.Null(Find<PopupFamePurchase>());

			EngineHost.Tap(GameScenes.FameObjectScreen(1));
			var popup = Find<PopupFamePurchase>();
			Assert.Equal("Fame object 2", popup.headerTxt.text);
			Assert.Equal(p2.ToString(), popup.prizeTxt.text);
			// While the popup is open, the scene camera is off and the top menu's Home button is
			// hidden. Both come back once the popup closes.
			Assert.False(scene.camera._active);
			Assert.False(scene.menuTop.homeBtnGameObject.activeSelf);
			EngineHost.Tap(GameScenes.FameOk);
			Assert.Equal(points - p2, user.GetUserPoints());
			Assert.True(State(Fame(2).animatorPrize, "FameObjectPrizeOff"));   // 10 left
			Assert.True(EngineHost.RunUntil(() => Find<PopupFamePurchase>() == null, 2f));
			// Right after buying, the object plays its transition. After the restart below, it
			// loads straight in the unlocked state.
			Assert.True(State(Fame(1).animator, HallOfFameFameObjectSetup.ANIM_TRANSITION));
			Assert.True(scene.camera._active);
			Assert.True(scene.menuTop.homeBtnGameObject.activeSelf);

			// Restart keeps the save on disk, so the spent points and the unlock must both come
			// back from it.
			Restart();
			StartAtTitle();
			OpenFromHome();
			Assert.Equal(points - p2, Scene<HallOfFameScene>().userDataController.GetUserPoints());
			Assert.True(State(Fame(1).animator, HallOfFameFameObjectSetup.ANIM_UNLOCK));
			// Only the bought object is unlocked. The others keep their locked state.
			Assert.True(State(Fame(0).animator, HallOfFameFameObjectSetup.ANIM_LOCK));
			NoExceptions();
		}

		[Fact]
		public void Cancel_closes_the_purchase_popup_without_unlocking_or_spending()
		{
			StartAtTitle();
			OpenFromHome();
			var user = Scene<HallOfFameScene>().userDataController;
			int points = user.GetUserPoints();
			EngineHost.Tap(GameScenes.FameObjectScreen(0));
			Assert.NotNull(Find<PopupFamePurchase>());
			EngineHost.Tap(GameScenes.FameCancel);
			Assert.Null(Find<PopupFamePurchase>());
			Assert.Equal(points, user.GetUserPoints());
			// The cancel records no unlocked object in the user data.
			Assert.Empty(user.GetUserHallOfFameUnblockObjects());
			Assert.True(State(Fame(0).animator, HallOfFameFameObjectSetup.ANIM_LOCK));
			Assert.True(Scene<HallOfFameScene>().camera._active);
			NoExceptions();
		}
	}
}
