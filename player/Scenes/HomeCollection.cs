using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// The HomeCollection scene: a canvas holding the scene class and the parent its chosen template goes under.
		static partial void RegisterHomeCollectionScenes()
		{
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_HOMECOLLECTION, () => MakeHomeCollectionScene());
		}

		static HomeCollection MakeHomeCollectionScene()
		{
			return Make<HomeCollection>("HomeCollection", null, h =>
			{
				h.gameObject.AddComponent<Canvas>();
				h.gameObject.AddComponent<GraphicRaycaster>();
				h.sceneName = ScenesDefinitions.SCENE_HOMECOLLECTION;
				h.prefabParentTransform = Make<RectTransform>("Templates", h.transform);
			});
		}

		// The home collection manager as the first scene holds it: the bundled config and a template prefab per button count.
		static partial void MakeHomeCollectionObjects()
		{
			Make<HomeCollectionManager>("HomeCollectionManager", null, m =>
			{
				m.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
				m.localConfig = EngineHost.MakeAsset<HomeCollectionConfigAsset>(a => { a.localConfig = Resources.Load<TextAsset>("homeCollectionConfig"); a.ImportFromLocalConfig(); });
				for (int n = 2; n <= 9; n++)
					((System.Collections.Generic.List<GameObject>)typeof(HomeCollectionManager).GetField("Buttons" + n + "Prefabs").GetValue(m)).Add(HomeCollectionTemplate(n));
			});
		}

		// Template "HomeCollection<n>Buttons_MULTI": n buttons of 200x200 in a row at y = 0, 250 apart (types 1..5 in turn), each with
		// its promotion badge (off until loaded) and a spinner.
		static GameObject HomeCollectionTemplate(int count)
		{
			return EngineHost.MakePrefab("HomeCollection" + count + "Buttons_MULTI", go =>
			{
				var template = go.AddComponent<HomeCollectionPrefabTemplate>();
				go.AddComponent<RectTransform>();
				var configure = go.AddComponent<ConfigureHomeCollectionPrefab>();
				configure.template = template;
				for (int i = 0; i < count; i++)
				{
					var image = UiBox<Image>("Button" + i, go.transform, new Vector2((i - (count - 1) / 2f) * 250, 0), new Vector2(200, 200));
					var button = image.gameObject.AddComponent<HomeCollectionButton>();
					button.type = (HomeCollectionButtonType)(i % 5);
					button.buttonImage = image;
					button.promotionImage = UiBox<Image>("Promotion", image.transform, new Vector2(70, 70), new Vector2(60, 60));
					button.promotionImage.enabled = false;
					button.spin = Make<RectTransform>("Spin", image.transform).gameObject;
					image.gameObject.AddComponent<Button>().onClick.AddPersistentListener(button.ButtonPushed);
					configure.buttons.Add(button);
				}
			});
		}

		/// Home's more-apps button (840, 660): it opens the HomeCollection scene.
		public static readonly Vector2 HomeMoreApps = new Vector2(840, 660);

		static void MakeMoreAppsButton(Transform canvas)
		{
			var button = UiBox<Image>("MoreApps", canvas, HomeMoreApps - Centre, new Vector2(160, 80)).gameObject;
			button.AddComponent<Button>().onClick.AddPersistentListener(button.AddComponent<MoreAppsButton>().gotoHomeCollection);
			button.transform.SetSiblingIndex(0);   // under the top menu and its pop-ups
		}

		// The top menu's in-game promo button, 120x120 below the screen's top centre: its holder's place is (-10, -215) on Home
		// (centre (630, 445)) and (88, -205) in an activity (centre (728, 455)); off until the menu shows it for the scene. Its popup,
		// off until pressed: a full-screen shade, the promo image of 600x400 that opens the store page and a close button at (350, 250).
		static void MakeMenuIngamePromo(MenuTopController menu, Transform canvas)
		{
			var holder = Make<RectTransform>("IngamePromoBtn", canvas);
			holder.anchorMin = holder.anchorMax = holder.pivot = new Vector2(0.5f, 1f);   // set before the button is made under it
			holder.sizeDelta = new Vector2(120, 120);
			Make<ConfigIngamePromoButton>("PromoButton", holder, b =>
			{
				b.buttonImage = b.gameObject.AddComponent<Image>();
				((RectTransform)b.transform).sizeDelta = new Vector2(120, 120);
				b.gameObject.AddComponent<Animator>();
				b.gameObject.AddComponent<Button>().onClick.AddPersistentListener(b.ButtonPushed);
				b.parentRect = holder;
				b.popup = Make<ConfigIngamePromoPopup>("PromoPopup", canvas, p =>
				{
					p.animator = PromoPopupAnimator(p.gameObject);
					p.fillBlack = PromoPopupShade(p.transform);
					var image = UiBox<Image>("Image", p.transform, Vector2.zero, new Vector2(600, 400));
					p.popupButton = image.gameObject.AddComponent<PopupPromoButton>();
					p.popupButton.buttonImage = image;
					image.gameObject.AddComponent<Button>().onClick.AddPersistentListener(p.popupButton.ButtonPushed);
					UiButton("Close", p.transform, new Vector2(350, 250), p.HidePopUp);
					p.gameObject.SetActive(false);
				});
			});
			holder.gameObject.SetActive(false);
			menu.ingamePromoBtn = holder;
		}

		// Show and Hide states; the end of Hide calls the popup's HideAnimationFinished, as its animation event does
		static Animator PromoPopupAnimator(GameObject go)
		{
			var animator = go.AddComponent<Animator>();
			animator.AddStateEndEvent("Hide", "HideAnimationFinished");
			return animator;
		}

		static GameObject PromoPopupShade(Transform parent)
		{
			return UiBox<Image>("FillBlack", parent, Vector2.zero, new Vector2(Screen.width, Screen.height)).gameObject;
		}
	}
}
