/*
 * Builds the main GUI on its own and checks the pop-up source. The info pop-up must show its
 * localized text, and its OK must close it and raise OnPopupInfoClosed once. Opening a
 * confirmation while the info pop-up is open must close the info first, leave exactly one
 * PopUpLayer and pass OK clicks to the listener. Taps are given as offsets from the screen centre
 * through TapFromCentre.
 */
using com.CYNORIX.PopUpsManager;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PopupTests : GameTest
	{
		readonly MainGUI gui;

		public PopupTests()
		{
			GameScenes.RegisterServiceResources();
			EngineHost.MakeObjects(() => GameScenes.MakeMainGui());
			gui = MainGUI.Instance;
		}

		static void TapFromCentre(float x, float y) { EngineHost.Tap(new Vector2(Screen.width / 2f + x, Screen.height / 2f + y)); }

		[Fact]
		public void Info_popup_shows_its_localised_text_and_closing_it_raises_OnPopupInfoClosed()
		{
			int closed = 0;
			gui.OnPopupInfoClosed.AddListener(() => closed++);
			gui.OpenPopupInfo(InfoLocalizationDefs.RESTORE_OK);
			EngineHost.Step(2);
			var info = (PopUpInfoLayer)gui.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO);
			Assert.Equal("Your purchases have been restored.", info.text.text);
			Assert.True(gui.popupSource.IsPopupActive);

			TapFromCentre(0, -150);   // OK
			Assert.Equal(1, closed);
			Assert.False(gui.popupSource.IsPopupActive);
			Assert.Null(Find<PopUpInfoLayer>());
			NoExceptions();
		}

		[Fact]
		public void A_second_popup_closes_the_open_one_first_and_is_the_only_one_shown()
		{
			int infoClosed = 0, ok = 0;
			gui.OnPopupInfoClosed.AddListener(() => infoClosed++);
			gui.OpenPopupInfo(InfoLocalizationDefs.SHOP_ERROR);
			EngineHost.Step(2);
			gui.popupSource.OpenPopUp(PopupDefs.POPUP_CONFIRMATION);
			// This listener is added after OpenPopUp and still configures the confirmation,
			// because the group is loaded over the frames stepped below. By contrast, infoClosed
			// is already 1 before that step, so the info pop-up closed at once.
			gui.popupSource.popUpGroupLoaded.AddListener(p =>
			{
				var confirmation = (PopupConfirmationLayer)gui.popupSource.GetPopupLayer(PopupDefs.POPUP_CONFIRMATION);
				confirmation.Configure(InfoLocalizationDefs.PHOTO_CONFIRMATION);
				confirmation.OnOkClicked += () => ok++;
			});
			Assert.Equal(1, infoClosed);
			EngineHost.Step(2);
			Assert.Single(Object.FindObjectsOfType<PopUpLayer>());
			Assert.Equal("Your photo has been saved to the gallery.", Find<PopupConfirmationLayer>().text.text);

			TapFromCentre(-120, -150);   // OK
			Assert.Equal(1, ok);
			Assert.False(gui.popupSource.IsPopupActive);
			Assert.Equal(1, infoClosed);
			NoExceptions();
		}
	}
}
