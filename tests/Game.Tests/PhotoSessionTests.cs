/*
 * Runs two photo sessions in the body-paint scene, each started with the photo button and the
 * confirmation's OK. The first must flash and save one file that begins with the PNG signature
 * bytes. It must also put the captured texture in the locator and return the main object to its
 * first parent. A tap on the locator must then raise OnPhotoSessionFinished and hide the locator.
 * The second session, with ScreenshotManager.StandInDenied set, must end in the info pop-up
 * showing the localized PHOTO_ERROR text.
 */
using System.IO;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PhotoSessionTests : AppTest
	{
		[Fact]
		public void Photo_button_session_captures_the_main_object_shows_it_in_the_locator_saves_a_png_ends_on_a_locator_tap_and_a_refused_save_opens_the_photo_error()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_BODYPAINT);
			var photo = Scene<BodyPaintScene>().actionZone.photoConfig.photoSessionManager;
			var parent = photo.mainObject.transform.parent;
			bool finished = false;
			photo.OnPhotoSessionFinished += () => finished = true;
			EngineHost.RunSeconds(2f);

			EngineHost.Tap(GameScenes.BodyPaintPhoto);
			EngineHost.Step(3);
			EngineHost.Tap(new Vector2(520, 210));   // confirmation OK
			Assert.True(EngineHost.RunUntil(() => photo.flashGameObject.activeSelf, 2f));
			Assert.True(EngineHost.RunUntil(() => ScreenshotManager.SavedPaths.Count == 1, 5f));
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(ScreenshotManager.SavedPaths[0])[..4]);
			Assert.Same(photo.mainScreenShotTexture, photo.screenShotLocator.content.GetComponent<SpriteRenderer>().sprite.texture);
			Assert.Same(parent, photo.mainObject.transform.parent);   // given back after the capture

			// Waits 2.5 seconds so the flash has gone and the locator is in before the centre tap
			// that ends the session.
			EngineHost.RunSeconds(2.5f);   // flash out, locator in
			EngineHost.Tap(new Vector2(640, 360));
			Assert.True(EngineHost.RunUntil(() => finished, 2f));
			Assert.False(photo.screenShotLocator.gameObject.activeSelf);

			ScreenshotManager.StandInDenied = true;
			EngineHost.RunSeconds(1f);
			EngineHost.Tap(GameScenes.BodyPaintPhoto);
			EngineHost.Step(3);
			EngineHost.Tap(new Vector2(520, 210));
			Assert.True(EngineHost.RunUntil(() => Find<PopUpInfoLayer>()?.text.text == LocalizationManager.Instance.GetLocalizedString(InfoLocalizationDefs.PHOTO_ERROR), 5f));
			NoExceptions();
		}
	}
}
