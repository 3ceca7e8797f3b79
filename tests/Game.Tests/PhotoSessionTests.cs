using System.IO;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PhotoSessionTests : GameTest
	{
		static CustomScreenShotManager ScreenShot(string name, Transform parent, int width, int height)
		{
			return GameScenes.Make<CustomScreenShotManager>(name, parent, s =>
			{
				s.mainLayer = GameScenes.Make<ScreenShotLayer>("MainLayer", s.transform);
				s.cameraController = GameScenes.Make<ScreenShotCameraController>("Camera", s.transform, c => { c.width = width; c.height = height; });
			});
		}

		[Fact]
		public void Photo_session_captures_the_main_object_shows_it_in_the_locator_saves_a_png_and_ends_on_a_locator_tap()
		{
			PhotoSessionManager photo = null;
			EngineHost.RegisterScene("Photo", () =>
			{
				GameScenes.MakeCamera().gameObject.AddComponent<Physics2DRaycaster>();
				GameScenes.Make<EventSystem>("EventSystem");
				GameScenes.Make<GameManager>("GameManager");
				var baby = GameScenes.Make<SpriteRenderer>("Baby").gameObject;
				photo = GameScenes.Make<PhotoSessionManager>("PhotoSession", null, p =>
				{
					p.mainObject = baby;
					p.mainScreenShot = ScreenShot("MainShot", p.transform, 64, 48);
					p.deviceScreenShot = ScreenShot("DeviceShot", p.transform, 32, 24);
					p.screenShotLocator = GameScenes.Make<ScreenShotLocatorManager>("Locator", p.transform, l => l.content = GameScenes.Make<TextureSetter>("Photo", l.transform).gameObject);
					p.screenShotLocator.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 3);
					GameScenes.MakePhotoAnimations(p, "Baby");
				});
			});
			EngineHost.LoadScene("Photo");
			EngineHost.Step();
			bool finished = false, failed = false;
			photo.OnPhotoSessionFinished += () => finished = true;
			photo.OnSavingInGalleryFail += () => failed = true;

			photo.StartPhotoSession();
			Assert.True(photo.flashGameObject.activeSelf);
			Assert.True(EngineHost.RunUntil(() => ScreenshotManager.SavedPaths.Count == 1, 5f));
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(ScreenshotManager.SavedPaths[0])[..4]);
			Assert.Same(photo.mainScreenShotTexture, photo.screenShotLocator.content.GetComponent<SpriteRenderer>().sprite.texture);
			Assert.Null(photo.mainObject.transform.parent);   // given back after the capture

			EngineHost.RunSeconds(2.5f);   // flash out, locator in
			EngineHost.Tap(new Vector2(640, 360));
			Assert.True(EngineHost.RunUntil(() => finished, 2f));
			Assert.False(photo.screenShotLocator.gameObject.activeSelf);

			ScreenshotManager.StandInDenied = true;
			photo.StartPhotoSession();
			Assert.True(EngineHost.RunUntil(() => failed, 5f));
			NoExceptions();
		}
	}
}
