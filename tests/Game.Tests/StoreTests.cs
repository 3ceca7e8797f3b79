/*
 * Exercises the store against a content server started per test. It covers the config merge, the
 * product list for a scene's pop-up, a failed and a successful purchase, and restore with and
 * without owned products. Every test calls StartGame first. That call starts the server, which
 * Dispose disposes, builds the GUI, analytics, payments and ads managers, waits until payments is
 * ready and tracks a play in the loaded BabyShop scene. OpenStore returns the pop-up's buttons
 * only once every one of them is interactable.
 */
using System;
using System.Linq;
using Player;
using Prime31;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : GameTest
	{
		const string BABYSHOP = "com.elvetec.mnb3.babyshop", ALL = "com.elvetec.mnb3.all";
		IDisposable server;
		PaymentsManager payments;
		MainGUI gui;

		/// <summary>
		/// The server is disposed before the base cleanup, and server?. skips it when StartGame
		/// never ran.
		/// </summary>
		public override void Dispose() { server?.Dispose(); base.Dispose(); }

		void StartGame()
		{
			server = GameScenes.StartContentServer();
			GameScenes.RegisterServiceResources();
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_BABYSHOP, () => { });
			EngineHost.LoadScene(ScenesDefinitions.SCENE_BABYSHOP);
			EngineHost.MakeObjects(() =>
			{
				gui = GameScenes.MakeMainGui();
				GameScenes.MakeAnalyticsManager();
				payments = GameScenes.MakePaymentsManager();
				// Bought "all" includes the no-ads product, which switches the ads manager's banners off
				GameScenes.Make<AdsManager>("AdsManager", null, a => a.localConfig = EngineHost.MakeAsset<AdsConfigAsset>(c => c.localConfig = Resources.Load<TextAsset>("adsConfiguration")));
			});
			Assert.True(EngineHost.RunUntil(() => payments.ready, 5f));
			AnalyticsManager.GetInstance().TrackPlayInScene();   // as the scene does when it starts
		}

		PaymentPopUpButton[] OpenStore(string popupId)
		{
			payments.ShowStorePopUp(popupId);
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() != null && Find<PaymentsPopUpController>().buttons.Length > 0 && Find<PaymentsPopUpController>().buttons.All(b => b.button.interactable), 5f));
			return Find<PaymentsPopUpController>().buttons;
		}

		static void Tap(Component c) { EngineHost.Tap(((RectTransform)c.transform).position); }

		string InfoText() { return ((PopUpInfoLayer)gui.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO)).text.text; }

		[Fact]
		public void Store_lists_unowned_products_with_prices_and_images_and_an_unpaid_purchase_fails_with_PURCHASE_ERROR_tracked()
		{
			// BABYSHOP is saved as owned before the start, so the Home pop-up leaves it out and
			// lists three products.
			PersistenceManager.SaveBool(BABYSHOP, true);
			StartGame();
			// Bundled config merged with the device config, then the server's copy (its images version is 2)
			Assert.Equal("Android", payments.deviceConfig.deviceId);
			Assert.Equal(7, payments.deviceConfig.payments.Length);
			Assert.Equal("2", payments.imagesVersion);

			var buttons = OpenStore(ScenesDefinitions.SCENE_HOME);   // its products but the owned one
			Assert.Equal(new[] { ALL, "com.elvetec.mnb3.dressup", "com.elvetec.mnb3.pharmacy" }, payments.paymentPopUpManager.GetCurrentProductList().Select(p => p.id));
			Assert.All(buttons, b => Assert.Equal("0.99", b.priceText.text));
			Assert.All(buttons, b => Assert.NotNull(b.image.sprite));

			bool? done = null;
			payments.OnPurchaseProcessFinished += d => done = d;
			Tap(buttons[0]);
			Assert.True(EngineHost.RunUntil(() => gui.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO) != null, 1f));
			Assert.Equal("The purchase could not be completed.", InfoText());
			Assert.Equal(new[] { ALL }, IAP.PurchasesAttempted);
			Assert.False(payments.IsPaymentPurchased(ALL));
			Assert.Contains(GameAnalyticsSDK.Wrapper.GA_Wrapper.Recorded, e => e.kind == "Design" && (string)e.fields[0] == "iap:INGAME:" + ALL + ":ERROR:BabyShop");

			gui.CloseCurrentPopup();
			// OnPurchaseProcessFinished fires only when the info pop-up closes, with false here
			// for the failed purchase.
			Assert.False(done.Value);
			NoExceptions();
		}

		[Fact]
		public void A_purchase_the_stand_in_is_told_to_pass_saves_the_product_and_its_children_and_shows_PURCHASE_OK()
		{
			StartGame();
			IAP.StandInPurchasesSucceed = true;
			var buttons = OpenStore(ScenesDefinitions.SCENE_BABYSHOP);
			bool? done = null;
			payments.OnPurchaseProcessFinished += d => done = d;
			Tap(buttons[1]);
			Assert.True(EngineHost.RunUntil(() => gui.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO) != null, 1f));
			Assert.Equal("Thank you! Your purchase is complete.", InfoText());
			Assert.Null(done);
			gui.CloseCurrentPopup();
			Assert.True(done.Value);
			NoExceptions();

			// Restart checks that the purchase was stored. ALL and the products it includes,
			// BABYSHOP and virtual.adds, all still read true.
			Restart();
			Assert.True(PersistenceManager.GetBool(ALL));
			Assert.True(PersistenceManager.GetBool(BABYSHOP));
			Assert.True(PersistenceManager.GetBool("virtual.adds"));
		}

		[Fact]
		public void Restore_registers_what_the_store_reports_owned_or_times_out_with_RESTORE_ERROR()
		{
			StartGame();
			payments.paymentPopUpManager.RestorePurchase();
			// Nothing is owned, so the restore gets no answer, and within 11 seconds the timeout
			// shows the RESTORE_ERROR text.
			EngineHost.RunSeconds(11f);
			Assert.Equal("Your purchases could not be restored.", InfoText());
			gui.CloseCurrentPopup();

			// With ALL reported as owned, restore registers it and the products it contains, so
			// the pharmacy product also counts as purchased.
			IAP.StandInOwned.Add(ALL);
			payments.paymentPopUpManager.RestorePurchase();
			Assert.True(EngineHost.RunUntil(() => gui.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO) != null, 1f));
			Assert.Equal("Your purchases have been restored.", InfoText());
			Assert.True(payments.IsPaymentPurchased(ALL));
			Assert.True(payments.IsPaymentPurchased("com.elvetec.mnb3.pharmacy"));
			NoExceptions();
		}
	}
}
