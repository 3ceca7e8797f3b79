/*
 * Checks the more-apps promotion in A/B group B. The final buttons follow the configured order,
 * and uninstalled apps take the places first. The test covers the top menu's in-game promo button
 * and its popup, which opens the store page. It also covers the home collection scene, which
 * instantiates a three-button template under its parent with the buttons' images. Pressing an app
 * that is not installed opens its store page; pressing an installed one launches it with an intent
 * and opens no URL.
 */
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class HomeCollectionTests : AppTest
	{
		/// <summary>
		/// A package name is appended to this prefix to build each app's store page URL.
		/// </summary>
		const string STORE = "https://play.google.com/store/apps/details?id=";
		HomeCollectionManager manager;

		/// <summary>
		/// Builds package names in the order given: Schemes(1, 2, 3) gives the names ending in 1, 2
		/// and 3.
		/// </summary>
		static string[] Schemes(params int[] apps) { return apps.Select(i => "com.example.kidsapp" + i).ToArray(); }

		/// <summary>
		/// Taps at the transform's position as it stands, x and y only.
		/// </summary>
		static void Tap(Component c) { EngineHost.Tap(c.transform.position); }

		[Fact]
		public void More_apps_opens_the_home_collection_with_the_template_of_the_configured_buttons_and_a_press_opens_the_app_page()
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)ABType.B);
			StartAtTitle();
			manager = HomeCollectionManager.Instance;
			Go(ScenesDefinitions.SCENE_HOME);
			Assert.Equal(Schemes(1, 2, 3), manager.GetFinalButtons().Select(b => b.scheme));
			// The top menu's in-game promo button is on, at its Home place, with its images
			var promo = Scene<HomeScene>().menuTop.ingamePromoBtn.GetComponentInChildren<ConfigIngamePromoButton>();
			Assert.Equal(new Vector2(-10, -215), promo.parentRect.anchoredPosition);
			// The promo button and its popup button both need their images downloaded before the
			// taps below.
			Assert.True(EngineHost.RunUntil(() => promo.imageDowloaded && promo.popup.popupButton.imageDowloaded, 5f));
			EngineHost.Tap(new Vector2(630, 445));   // the app is not installed: the popup opens
			Assert.True(promo.popup.animator.GetCurrentAnimatorStateInfo(0).IsName("Show"));
			EngineHost.Tap(new Vector2(640, 360));
			Assert.Equal(new[] { STORE + "com.example.kidsapp1" }, Application.OpenedUrls);
			EngineHost.Tap(new Vector2(990, 610));   // close
			// The popup is deactivated only after its close, so the test waits 1.1 s.
			EngineHost.RunSeconds(1.1f);
			Assert.False(promo.popup.gameObject.activeSelf);

			EngineHost.Tap(GameScenes.HomeMoreApps);
			// Waits for the scene, then for its template, then for every button image, so the
			// sprite checks find them set.
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOMECOLLECTION) && Find<ConfigureHomeCollectionPrefab>() != null && Find<ConfigureHomeCollectionPrefab>().buttons.All(b => b.imageDowloaded), 10f));
			var template = Find<ConfigureHomeCollectionPrefab>();
			Assert.Equal("HomeCollection3Buttons_MULTI(Clone)", template.name);
			Assert.Same(Find<HomeCollection>().prefabParentTransform, template.transform.parent);
			Assert.Equal(Schemes(1, 2, 3), template.buttons.Select(b => b.scheme));
			Assert.All(template.buttons, b => Assert.NotNull(b.buttonImage.sprite));
			Assert.True(EngineHost.RunUntil(() => template.buttons[0].promotionImage.enabled, 5f));
			// Only the first button shows the promotion image.
			Assert.False(template.buttons[1].promotionImage.enabled);

			Tap(template.buttons[1]);
			Assert.Equal(STORE + "com.example.kidsapp2", Application.OpenedUrls.Last());
			Assert.Equal("android.app.Activity.startActivity(null)", AndroidJavaObject.Calls.Last());   // the Android branch: no launch intent
			NoExceptions();
		}

		[Fact]
		public void Installed_apps_fill_only_the_places_left_and_pressing_one_launches_it_instead_of_its_page()
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)ABType.B);   // 3 buttons of 4
			// Apps 1 and 2 count as installed from here on.
			AndroidJavaObject.InstalledPackages.UnionWith(Schemes(1, 2));
			StartAtTitle();
			manager = HomeCollectionManager.Instance;
			// Of three places, the uninstalled apps 3 and 4 take the first two. One place is left,
			// so only app 1 of the installed ones gets in and app 2 is left out.
			Assert.Equal(Schemes(3, 4, 1), manager.GetFinalButtons().Select(b => b.scheme));
			Assert.True(manager.GetFinalButtons()[2].installed);
			// The only promo candidates are installed: the first one is kept anyway
			Assert.Equal("com.example.kidsapp1", manager.GetIngamePromoButton().scheme);
			// The in-game promo keeps app 1, and the special popup takes app 2.
			Assert.Equal("com.example.kidsapp2", manager.GetSpecialPromoPopUp().scheme);

			Go(ScenesDefinitions.SCENE_HOMECOLLECTION);
			Assert.True(EngineHost.RunUntil(() => Find<ConfigureHomeCollectionPrefab>() != null, 5f));
			EngineHost.Step(2);
			Tap(Find<ConfigureHomeCollectionPrefab>().buttons[2]);
			// An installed app opens no store page; it is launched through an intent instead.
			Assert.Empty(Application.OpenedUrls);
			Assert.Equal("android.app.Activity.startActivity(android.content.Intent)", AndroidJavaObject.Calls.Last());
			NoExceptions();
		}
	}
}
