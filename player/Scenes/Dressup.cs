/*
 * Builds the DressUp scene in code, as a chain of assets, scene objects and links. Girl, garment
 * and wardrobe configs come first and feed the scene config and the init state. The main action
 * zone is created before the puppets, scrolls and character buttons, because each of them captures
 * it as its receiver or owner. The local functions share the setup, the main zone, the canvas and
 * one drag placeholder through closures. The photo session is wired to the puppets' root, and the
 * hints are added last, once the garment prefab exists.
 */
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		/// DressUp on screen: wardrobes at (100, 90), (100, 200); garments at (1020, 90), (1020, 200) ...; characters (girl A, girl B,
		/// baby) at (400, 60), (520, 60), (640, 60), photo at (880, 60); mommy at (496, 396) with her hat area at (496, 576), baby at (784, 324).
		public static readonly Vector2 DressupGirlB = new Vector2(520, 60), DressupPhoto = new Vector2(880, 60), DressupMommy = new Vector2(496, 396),
			DressupMommyHat = new Vector2(496, 576), DressupBaby = new Vector2(784, 324);
		/// <summary>
		/// Wardrobe slots are 110 pixels apart, so i = 0 gives (100, 90) and i = 1 gives (100,
		/// 200), as listed above.
		/// </summary>
		public static Vector2 DressupWardrobe(int i) { return new Vector2(100, 90 + 110 * i); }
		/// <summary>
		/// The garment column uses the same spacing at x 1020, so i = 2 gives (1020, 310).
		/// </summary>
		public static Vector2 DressupGarment(int i) { return new Vector2(1020, 90 + 110 * i); }

		// DressUp: the mommy and baby puppets (zone renderers, drop zone, hat clear area), the wardrobe and garment scrolls on a camera
		// canvas, the character and photo buttons, the photo session, the configs (two wardrobes: mommy 4 garments, baby 2).
		static void MakeDressup()
		{
			var scene = MakeAppScene<DressupScene, DressupInitState>(ScenesDefinitions.SCENE_DRESSUP, PurchaseDefs.SCENE_DRESSUP, PurchasePopupDefs.SCENE_DRESSUP);
			var top = MakeActivityFrame(scene);

			var cam = scene.sceneCamera;
			// Each call creates a separate material from the default sprite shader. So every
			// wardrobe gets its own "Selected" and "Unselected" materials.
			Material Mat(string name) { var m = new Material(Shader.Find("Sprites/Default")); m.name = name; return m; }
			// Each garment overrides exactly one puppet zone. The sprite name joins id and zone,
			// so Top on "Body/Top" is named "Top_Body/Top".
			GarmentConfigStatic Garment(string id, ActionObjectType type, string zone) => EngineHost.MakeAsset<GarmentConfigStatic>(g =>
			{
				g.id = id; g.actionObjectType = type; g.sprite = BlankSprite(id);
				g.zoneOverrideList.Add(new PuppetZoneModificationConfig { zone = zone, sprite = BlankSprite(id + "_" + zone), material = Mat(id) });
			});
			WardrobeConfigStatic Wardrobe(string id, params GarmentConfigStatic[] garments) => EngineHost.MakeAsset<WardrobeConfigStatic>(w =>
			{
				w.id = id; w.actionObjectType = ActionObjectType.WARDROBE; w.sprite = BlankSprite(id); w.spriteSelection = BlankSprite(id + "Selected");
				w.matSelected = Mat("Selected"); w.matUnselected = Mat("Unselected"); w.garmentList.AddRange(garments);
			});
			// Each character overrides only its hair zone and turns all its skins on.
			GirlConfigStatic Girl(string id, ActionObjectType type, string hairZone) => EngineHost.MakeAsset<GirlConfigStatic>(g =>
			{
				g.id = id; g.actionObjectType = type; g.skinMaterial = Mat(id + "Skin"); g.activateAllSkins = true;
				g.zoneOverrideList.Add(new PuppetZoneModificationConfig { zone = hairZone, sprite = BlankSprite(id + "Hair"), material = Mat(id + "Hair") });
			});
			var girlA = Girl("GirlA", ActionObjectType.DRESSUP_GIRL, "Head/Hair");
			var mommyWardrobe = Wardrobe("WardrobeMommy", Garment("Top", ActionObjectType.DRESSUP_GIRL, "Body/Top"), Garment("Skirt", ActionObjectType.DRESSUP_GIRL, "Body/Bottom"),
				Garment("Hat", ActionObjectType.DRESSUP_GIRL, "Head/Hat"), Garment("Shoes", ActionObjectType.DRESSUP_GIRL, "Feet/Shoes"));
			var babyWardrobe = Wardrobe("WardrobeBaby", Garment("Romper", ActionObjectType.DRESSUP_BABY, "Body/Suit"), Garment("Bonnet", ActionObjectType.DRESSUP_BABY, "Head/Hat"));
			// Called after the garment lists are filled, because it marks garments by their index
			// in each list.
			MakeDressupItemLocks(mommyWardrobe, babyWardrobe);

			var setup = Make<DressupSetup>("Setup");
			scene.setup = setup;
			var config = Make<DressupSceneConfig>("Config", setup.transform, c =>
			{
				c.defaultGirl = girlA; c.defaultWardrobeMommy = mommyWardrobe; c.defaultWardrobeBaby = babyWardrobe;
				c.wardrobesConfig = new List<WardrobeConfigStatic> { mommyWardrobe, babyWardrobe };
			});
			setup.dressupConfig = config;
			// The cast relies on MakeAppScene having created the initial state as the
			// DressupInitState named in its type arguments.
			var init = (DressupInitState)scene.initialState;
			init.sceneConfig = config;
			init.sceneSetup = setup;
			var main = Make<DressupMainActionZone>("MainActionZone", setup.transform, z => { z.scene = scene; z.sceneSetup = setup; });
			setup.dressupMainActionZone = main;

			// Puppets (1 unit = 72 pixels): each zone a renderer; the drop zone over the body; the hat area in front of it.
			var puppets = Make<Transform>("Puppets");
			// Each listed zone path becomes a child renderer, plus one "Skin/Body" renderer. The
			// trigger box is in world units, so the mommy's 3.5 × 6 box is 252 × 432 pixels at 72
			// pixels per unit.
			PuppetSetup Puppet(string id, Vector3 at, Vector2 size, string[] zones)
			{
				var p = Make<PuppetSetup>(id, puppets, s =>
				{
					s.puppetId = id;
					s.puppetAnimator = s.gameObject.AddComponent<Animator>();
					s.transform.position = at;
					s.puppetZoneList = new List<PuppetZoneConfig>();
					foreach (var zone in zones) s.puppetZoneList.Add(new PuppetZoneConfig { zone = zone, zoneRenderer = Make<SpriteRenderer>(zone, s.transform) });
					s.puppetSkinZoneList = new List<PuppetZoneConfig> { new PuppetZoneConfig { zone = "Skin/Body", zoneRenderer = Make<SpriteRenderer>("Skin/Body", s.transform) } };
				});
				Make<GarmentActionZone>(id + "DropZone", p.transform, z =>
				{
					z.mainActionZone = main;
					z.puppetId = id;
					// Only the puppet with id "Mommy" takes DRESSUP_GIRL garments; any other id
					// takes DRESSUP_BABY. That is how each wardrobe's garments reach only their
					// own puppet.
					z.allowedActionObjects = new[] { id == "Mommy" ? ActionObjectType.DRESSUP_GIRL : ActionObjectType.DRESSUP_BABY };
					z.releaseRequired = true;
					var box = z.gameObject.AddComponent<BoxCollider2D>();
					box.size = size;
					box.isTrigger = true;
				});
				return p;
			}
			// From the screen centre (640, 360), the offset (-2, 0.5) × 72 gives (496, 396), and
			// the baby's (2, -0.5) gives (784, 324).
			main.puppetSetup = Puppet("Mommy", new Vector3(-2, 0.5f, 0), new Vector2(3.5f, 6), new[] { "Head/Hair", "Head/Hat", "Body/Top", "Body/Bottom", "Feet/Shoes" });
			main.puppetSetupBaby = Puppet("Baby", new Vector3(2, -0.5f, 0), new Vector2(2, 3), new[] { "Head/Hair", "Head/Hat", "Body/Suit" });
			// Placed 2.5 units above the mommy, at world y 3, which is screen y 576 (the hat
			// area). It sits at z -1, in front of her drop zone, and is 108 × 72 pixels.
			Make<PuppetZoneClear>("HatClear", main.puppetSetup.transform, c =>
			{
				c.puppetSetup = main.puppetSetup;
				c.puppetZones = new List<string> { "Head/Hat" };
				c.transform.localPosition = new Vector3(0, 2.5f, -1);
				c.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
			});

			// The scrolls, the character and photo buttons on a camera canvas (positions from the screen centre).
			var canvas = Make<Canvas>("DressupCanvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; c.planeDistance = 10; });
			canvas.gameObject.AddComponent<GraphicRaycaster>();
			var drag = Make<RectTransform>("DragPlaceholder", canvas.transform);
			// Scroll positions are offsets from the screen centre, so -540 lands at screen x 100
			// (the wardrobes) and 380 at x 1020 (the garments). The controller itself sits under
			// the setup, not the canvas.
			DressupActionObjectController Scroll(string name, float x, GameObject prefab)
			{
				var view = UiBox<RectTransform>(name + "Scroll", canvas.transform, new Vector2(x, -100), new Vector2(120, 460));
				var scroll = view.gameObject.AddComponent<InfiniteScrollBase>();
				scroll.horizontal = false;
				scroll.vertical = true;
				scroll.padding = 10;
				scroll.content = UiBox<RectTransform>("Content", view, Vector2.zero, new Vector2(120, 460));
				return Make<DressupActionObjectController>(name, setup.transform, c =>
				{
					c.scroll = scroll; c.mask = view; c.defaultPrefab = prefab; c.dragPlaceholder = drag; c.receiverActionZone = main;
				});
			}
			var wardrobePrefab = EngineHost.MakePrefab("Wardrobe", go =>
			{
				var image = go.AddComponent<Image>();
				image.rectTransform.sizeDelta = new Vector2(100, 100);
				var tap = go.AddComponent<DressupWardrobeActionObjectTap>();
				tap.selection = UiBox<Image>("Selection", go.transform, Vector2.zero, new Vector2(110, 110));
				// The highlight starts hidden.
				tap.selection.enabled = false;
				var s = go.AddComponent<WardrobePrefabSetup>();
				s.image = image; s.imageSelection = tap.selection; s.actionObject = tap; s.data = go.AddComponent<DataToolConfigStatic>();
			});
			var garmentPrefab = EngineHost.MakePrefab("Garment", go =>
			{
				var image = go.AddComponent<Image>();
				image.rectTransform.sizeDelta = new Vector2(100, 100);
				var garment = go.AddComponent<AppActionObjectCollision>();
				go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
				go.AddComponent<Rigidbody2D>();
				var s = go.AddComponent<GarmentPrefabSetup>();
				s.image = image; s.actionObject = garment; s.data = go.AddComponent<DataToolConfigStatic>();
				MakeItemLock(go, new Vector2(100, 100));   // its garment's config names the purchase, if any
			});
			setup.wardrobesController = Scroll("Wardrobes", -540, wardrobePrefab);
			setup.garmentsController = Scroll("Garments", 380, garmentPrefab);
			// Only the garment scroll gets an animator.
			setup.garmentsScrollAnimator = setup.garmentsController.scroll.gameObject.AddComponent<Animator>();

			// Keeps the buttons added below across Start. Tapping the photo button is excluded
			// from the type-change list.
			var characters = Make<DressupActionObjectController>("Characters", setup.transform, c =>
			{
				c.receiverActionZone = main;
				c.clearActionObjectsOnStart = false;
				c.ignoreForChangeAOTypeList = new List<ActionObjectType> { ActionObjectType.PHOTO };
			});
			setup.girlsController = characters;
			void Button(string name, Vector2 at, ActionObjectType type, ToolConfigStatic data)
			{
				// Subtracting the centre turns screen pixels into a canvas offset: (400, 60)
				// becomes (-240, -300).
				var tap = UiBox<Image>(name, canvas.transform, at - Centre, new Vector2(100, 100)).gameObject.AddComponent<AppActionObjectTap>();
				tap.type = type;
				tap.manager = characters;
				tap.gameObject.AddComponent<DataToolConfigStatic>().toolConfigStatic = data;
				characters.actionObjects.Add(tap);
			}
			// GirlA uses the same asset as the config's default girl. GirlB and the baby get new
			// assets, and the photo button carries no config.
			Button("GirlA", new Vector2(400, 60), ActionObjectType.DRESSUP_GIRL, girlA);
			Button("GirlB", DressupGirlB, ActionObjectType.DRESSUP_GIRL, Girl("GirlB", ActionObjectType.DRESSUP_GIRL, "Head/Hair"));
			Button("BabyA", new Vector2(640, 60), ActionObjectType.DRESSUP_BABY, Girl("BabyA", ActionObjectType.DRESSUP_BABY, "Head/Hair"));
			Button("Photo", DressupPhoto, ActionObjectType.PHOTO, null);

			// Photo session: the puppets captured; the locator (off in the scene file) a full-screen overlay whose tap ends the session.
			main.photoSessionManager = Make<PhotoSessionManager>("PhotoSession", null, p =>
			{
				// Each capture has its own layer and camera controller. The main capture is 64 ×
				// 48 and the device capture is 32 × 24.
				CustomScreenShotManager Shot(string name, int width, int height) => Make<CustomScreenShotManager>(name, p.transform, s =>
				{
					s.mainLayer = Make<ScreenShotLayer>("MainLayer", s.transform);
					s.cameraController = Make<ScreenShotCameraController>("Camera", s.transform, c => { c.width = width; c.height = height; });
				});
				// Capturing the puppets' root includes both the mommy and the baby.
				p.mainObject = puppets.gameObject;
				p.mainScreenShot = Shot("MainShot", 64, 48);
				p.deviceScreenShot = Shot("DeviceShot", 32, 24);
				// Sorting order 50 draws the locator over canvases left at the default order, and
				// its full-screen image takes the taps.
				p.screenShotLocator = Make<Canvas>("Locator", p.transform, c => c.sortingOrder = 50).gameObject.AddComponent<ScreenShotLocatorManager>();
				p.screenShotLocator.gameObject.AddComponent<GraphicRaycaster>();
				p.screenShotLocator.gameObject.AddComponent<Image>();
				p.screenShotLocator.content = Make<TextureSetter>("Photo", p.screenShotLocator.transform).gameObject;
				p.screenShotLocator.gameObject.SetActive(false);
				MakePhotoAnimations(p, "DressUp");
			});
			MakeDressupHelp(scene, garmentPrefab);
		}

		// DressUp's hints: once an installation a hand on the wardrobes as the scene starts (its buttons off meanwhile); a hand from
		// the garment scroll to the mommy while a garment is in view.
		static void MakeDressupHelp(DressupScene scene, GameObject garmentPrefab)
		{
			// Projects a screen pixel onto the plane 10 units in front of the camera.
			Vector3 World(Vector2 screen) { return scene.sceneCamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 10)); }
			var help = MakeHelpManager(scene, HelpTimes("Garment", 3, 3, 6));
			help.firstHelpMode = FirstHelpMode.ONCE_PER_INSTALLATION;
			// This first hint has no group and points at the first wardrobe slot.
			help.firstHelpList = new List<AbstractHelpItem> { HelpHand(help, "HelpFirst", null, World(DressupWardrobe(0))) };
			HelpMove(help, "HelpGarment", "Garment", World(DressupGarment(0)), World(DressupMommy));
			// Added to the prefab, so every garment item created from it carries the trigger.
			garmentPrefab.AddComponent<OnVisibleObjectWithoutColliderHelpTrigger>().groupId = "Garment";
		}

		// The later half of each wardrobe's garments (the mommy's hat and shoes, the baby's bonnet) is the scene's product.
		static void MakeDressupItemLocks(params WardrobeConfigStatic[] wardrobes)
		{
			// The loop starts at Count / 2. For the mommy's 4 garments that marks indexes 2 and 3
			// (Hat, Shoes), and for the baby's 2 it marks index 1 (Bonnet).
			foreach (var wardrobe in wardrobes)
				for (int i = wardrobe.garmentList.Count / 2; i < wardrobe.garmentList.Count; i++)
				{
					wardrobe.garmentList[i].purchaseId = PurchaseDefs.SCENE_DRESSUP;
					wardrobe.garmentList[i].purchasePopupId = PurchasePopupDefs.SCENE_DRESSUP;
				}
		}
	}
}
