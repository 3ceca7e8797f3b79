using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		/// BodyPaint on screen (world units are 72 pixels from the centre): main tools lipstick (100, 480), brush (100, 360),
		/// photo (100, 240); the secondary scroll's two items (585, 70) and (695, 70); the drag tool (280, 288) and the eraser
		/// (280, 468) at rest; the face at the centre with the lips (2x1 units at (0, -1.5): 568..712, 216..288) and the eyes
		/// (3x1 units at (0, 1)).
		public static readonly Vector2 BodyPaintLipstick = new Vector2(100, 480), BodyPaintBrush = new Vector2(100, 360), BodyPaintPhoto = new Vector2(100, 240),
			BodyPaintItem1 = new Vector2(695, 70), BodyPaintTool = new Vector2(280, 288), BodyPaintEraser = new Vector2(280, 468);

		public static readonly Color BodyPaintPink = new Color(1f, 0.4f, 0.7f);

		// The make-up scene: the face with its zones, main tools, the secondary scroll rebuilt from each tool's prefab group, the drag
		// tool placeholder, the eraser, the drag controller over the face and the photo session.
		static void MakeBodyPaint()
		{
			string name = ScenesDefinitions.SCENE_BODYPAINT;
			var scene = MakeAppScene<BodyPaintScene, SceneStateBase>(name, PurchaseDefs.SCENE_BODYPAINT, PurchasePopupDefs.SCENE_BODYPAINT);
			scene.sceneCamera.gameObject.AddComponent<Physics2DRaycaster>();
			var canvas = MakeActivityFrame(scene);
			var zone = scene.actionZone = Make<BodyPaintActionZone>("ActionZone", null, z =>
			{
				z.scene = scene;
				z.allowedActionObjects = new[] { ActionObjectType.MAKEUP_MAIN_TOOLS, ActionObjectType.MAKEUP_SECONDARY_TOOL, ActionObjectType.PHOTO };
			});

			// The face: each zone's painter shows a 16 pixels a unit texture; every make-up is a plain colour
			var zones = new List<MakeUpZoneConfiguration>();
			var face = Make<MakeUpManager>("Baby", null, m => m.makeUpDatabase = EngineHost.MakeAsset<MakeUpDatabase>(d => d.zonesConfiguration = zones));
			face.gameObject.AddComponent<SpriteRenderer>().sprite = BlankSprite("Face");
			void FaceZone(string zoneId, Vector3 position, int width, string[] ids, Color[] colours)
			{
				var config = new MakeUpZoneConfiguration { zoneId = zoneId, zoneComponentsConfig = new List<MakeUpComponentsConfiguration>() };
				for (int i = 0; i < ids.Length; i++)
				{
					var texture = new Texture2D(width, 16, TextureFormat.RGBA32, false);
					var pixels = texture.GetPixels32();
					for (int p = 0; p < pixels.Length; p++) pixels[p] = colours[i];
					texture.SetPixels32(pixels);
					texture.Apply();
					var asset = EngineHost.MakeAsset<MakeUpComponentToolConfig>(a => { a.makeUpComponentId = zoneId + "_paint"; a.sourceTexture = texture; a.material = new Material(Shader.Find("Sprites/Default")); });
					config.zoneComponentsConfig.Add(new MakeUpComponentsConfiguration { componetConfigId = ids[i], componentsConfig = new List<MakeUpComponentToolConfig> { asset } });
				}
				zones.Add(config);
				var z = Make<MakeUpZone>(zoneId, face.transform, m => m.transform.position = position);
				Make<TexturePainter>(zoneId + "Painter", z.transform, p =>
				{
					p.id = zoneId + "_paint";
					p.transform.localScale = Vector3.one / 16f;
					p.brushTexture = new Texture2D(16, 16, TextureFormat.RGBA32, false);
					var brush = p.brushTexture.GetPixels32();
					for (int i = 0; i < brush.Length; i++) brush[i] = Color.white;
					p.brushTexture.SetPixels32(brush);
					p.paintingCheckMode = PaintingCkeckMode.PAINT;
					p.totalPaintingCompletedRatio = 0.9f;
					p.timeToCheckCompletedPainting = 0.1f;
					var box = p.gameObject.AddComponent<BoxCollider2D>();
					box.size = new Vector2(width, 16);
					box.isTrigger = true;
				});
			}
			FaceZone("Lips", new Vector3(0, -1.5f, 0), 32, new[] { "lips_red", "lips_pink" }, new[] { Color.red, BodyPaintPink });
			FaceZone("Eyes", new Vector3(0, 1, 0), 48, new[] { "eyes_blue", "eyes_green" }, new[] { Color.blue, Color.green });

			// Drag tools: a holder collider and a point painter (or eraser) at its centre
			GameObject Tool(GameObject go, PointPainterType type)
			{
				go.AddComponent<SpriteRenderer>().sprite = BlankSprite(go.name);
				go.AddComponent<ActionObjectDragFollow>();
				go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
				go.AddComponent<Rigidbody2D>();
				go.AddComponent<Animator>();
				go.AddComponent<ToolsFacade>().objectsToColorize = new[] { go };
				var tip = Make<BoxCollider2D>("Tip", go.transform, b => { b.size = new Vector2(0.2f, 0.2f); b.enabled = false; });
				tip.gameObject.AddComponent<PointPainter>().type = type;
				return go;
			}
			// The scrolls' and tools' in and out animations take half a second
			Animator InOut(GameObject go)
			{
				var a = go.AddComponent<Animator>();
				a.SetStateLength("DoIn", 0.5f);
				a.SetStateLength("DoOut", 0.5f);
				return a;
			}
			var placeholder = Make<RectTransform>("DragToolPlaceholder", null, r => r.position = new Vector3(-5, -1, 0));
			var eraseScroll = InOut(new GameObject("EraseScroll"));
			eraseScroll.transform.position = new Vector3(-5, 1.5f, 0);
			var eraser = Tool(new GameObject("Eraser"), PointPainterType.ERASER);
			eraser.transform.SetParent(eraseScroll.transform, false);
			eraser.SetActive(false);
			var dragController = Make<ActionObjectDragController>("ToolDragController");
			dragController.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(6, 6);

			// Main tools (and the photo button) in a column; the secondary scroll at the bottom, starting with the lipsticks
			var main = Make<AppSelectableActionObjectController>("MainTools", null, c => { c.receiverActionZone = zone; c.clearActionObjectsOnStart = false; });
			var mainScroll = Make<RectTransform>("MainScroll", canvas);
			void MainItem(string id, Vector2 at, ActionObjectType type, BodyPaintToolType tool)
			{
				var item = UiBox<Image>(id, mainScroll, at - Centre, new Vector2(100, 100)).gameObject;
				var tap = item.AddComponent<AppActionObjectTap>();
				tap.type = type;
				tap.manager = main;
				item.AddComponent<AppDataBase>().id = id;
				if (tool != BodyPaintToolType.NONE) item.AddComponent<BodyPaintToolData>().toolType = tool;
				main.actionObjects.Add(tap);
			}
			MainItem("lipstick", BodyPaintLipstick, ActionObjectType.MAKEUP_MAIN_TOOLS, BodyPaintToolType.LIPSTICK);
			MainItem("brush", BodyPaintBrush, ActionObjectType.MAKEUP_MAIN_TOOLS, BodyPaintToolType.BRUSH);
			MainItem("photo", BodyPaintPhoto, ActionObjectType.PHOTO, BodyPaintToolType.NONE);

			var view = UiBox<Image>("SecondaryScroll", canvas, new Vector2(0, -290), new Vector2(600, 110));
			var content = UiBox<RectTransform>("Content", view.transform, Vector2.zero, new Vector2(230, 100));
			var rect = view.gameObject.AddComponent<ScrollRect>();
			rect.content = content;
			rect.vertical = false;
			var scroll = view.gameObject.AddComponent<InfiniteScrollBase>();
			scroll.content = content;
			scroll.padding = 10;
			var secondary = Make<AppSelectableActionObjectController>("SecondaryTools", null, c => { c.scroll = scroll; c.receiverActionZone = zone; c.clearActionObjectsOnStart = false; });
			GameObject Item(string id, string makeUp) => EngineHost.MakePrefab(id, go =>
			{
				go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
				go.AddComponent<AppActionObjectTap>().type = ActionObjectType.MAKEUP_SECONDARY_TOOL;
				var data = go.AddComponent<MakeUpSecondaryData>();
				data.id = id;
				data.makeUpComponentId = makeUp;
				go.AddComponent<SendEvent2ScrollRect>();
				MakeBodyPaintItemLock(go, id);
			});
			var lipsticks = new List<GameObject> { Item("red_lipstick", "lips_red"), Item("pink_lipstick", "lips_pink") };
			var brushes = new List<GameObject> { Item("blue_shadow", "eyes_blue"), Item("green_shadow", "eyes_green") };
			MakeUpItemMaterials(new[] { lipsticks[0], lipsticks[1], brushes[0], brushes[1] }, new[] { Color.red, BodyPaintPink, Color.blue, Color.green });
			foreach (var prefab in lipsticks)
			{
				var ao = Object.Instantiate(prefab, content).GetComponent<ActionObject>();
				ao.manager = secondary;
				secondary.actionObjects.Add(ao);
			}
			var setup = Make<SceneSetup>("SceneSetup", null, s =>
			{
				s.scroll = secondary;
				s.prefabGroupConfig = new PrefabGroupConfigList { prefabGroupConfigList = new List<PrefabGroupConfig>
				{
					new PrefabGroupConfig { id = BodyPaintToolType.LIPSTICK.ToString(), prefabList = lipsticks },
					new PrefabGroupConfig { id = BodyPaintToolType.BRUSH.ToString(), prefabList = brushes },
				} };
			});

			// Photo session: the face is photographed into the locator (its own camera takes the tap that ends it while the
			// scene's buttons are off)
			CustomScreenShotManager Shot(string shot, Transform parent, int width, int height) => Make<CustomScreenShotManager>(shot, parent, s =>
			{
				s.mainLayer = Make<ScreenShotLayer>("MainLayer", s.transform);
				s.cameraController = Make<ScreenShotCameraController>("Camera", s.transform, c => { c.width = width; c.height = height; });
			});
			var photo = Make<PhotoSessionManager>("PhotoSession", null, p =>
			{
				p.mainObject = face.gameObject;
				p.mainScreenShot = Shot("MainShot", p.transform, 64, 48);
				p.deviceScreenShot = Shot("DeviceShot", p.transform, 32, 24);
				p.screenShotLocator = Make<ScreenShotLocatorManager>("Locator", p.transform, l => l.content = Make<TextureSetter>("Photo", l.transform).gameObject);
				p.screenShotLocator.transform.position = new Vector3(0, 0, -1);
				p.screenShotLocator.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 3);
				var locatorCamera = Make<Camera>("LocatorCamera", p.screenShotLocator.transform, c => { c.orthographicSize = 5; c.depth = 1; c.transform.position = new Vector3(0, 0, -10); });
				locatorCamera.gameObject.AddComponent<Physics2DRaycaster>();
				MakePhotoAnimations(p, name);
				p.screenShotLocator.gameObject.SetActive(false);
			});

			zone.sceneSetup = setup;
			zone.makeUpManager = face;
			zone.scrollsConfig = new BodyPaintScrollsConfig { mainScrollManager = main, secondaryScrollManager = secondary, secondaryScrollAnimator = InOut(view.gameObject),
				toolAnimator = InOut(placeholder.gameObject) };
			zone.toolsConfig = new BodyPaintToolsConfig
			{
				itemTypeConfiguration = new List<BodyPaintToolBySencodaryItemType>
				{
					new BodyPaintToolBySencodaryItemType { itemType = BodyPaintToolType.LIPSTICK, defaultSelectedItemId = "red_lipstick", toolPrefab = EngineHost.MakePrefab("Lipstick", go => Tool(go, PointPainterType.PAINTER)) },
					new BodyPaintToolBySencodaryItemType { itemType = BodyPaintToolType.BRUSH, defaultSelectedItemId = "blue_shadow", toolPrefab = EngineHost.MakePrefab("Brush", go => Tool(go, PointPainterType.PAINTER)) },
				},
				toolDragController = dragController,
				dragToolPlaceholder = placeholder,
				eraseScrollAnimator = eraseScroll,
				eraseTool = eraser,
			};
			zone.photoConfig = new BodyPaintPhotoConfig { photoSessionManager = photo };
			MakeBodyPaintHelp(scene, main, face, placeholder);
		}

		// BodyPaint's hints: once a session a hand on the lipstick as the scene starts (its buttons off meanwhile); for two seconds
		// after a main tool is tapped, the colours of the secondary scroll (the trigger sits under the main tools' controller); once
		// a zone of the face runs and its tool is at the tool place, a hand from the tool to the zone until painting starts.
		static void MakeBodyPaintHelp(BodyPaintScene scene, AppSelectableActionObjectController main, MakeUpManager face, Transform toolPlace)
		{
			Vector3 World(Vector2 screen) { return scene.sceneCamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 10)); }
			var help = MakeHelpManager(scene, HelpTimes("Lips", 1, 3, 4), HelpTimes("Eyes", 1, 3, 4));
			help.firstHelpMode = FirstHelpMode.ONCE_PER_SESSION;
			help.firstHelpList = new List<AbstractHelpItem> { HelpAnimated(help, "HelpFirst", null, World(BodyPaintLipstick), "Point") };
			HelpHand(help, "HelpColours", "Colours", World(new Vector2(640, 70)));
			Make<OnTapHelpTrigger>("TapHelpTrigger", Make<Transform>("TapHelp", main.transform)).groupId = "Colours";
			foreach (var zone in face.GetComponentsInChildren<MakeUpZone>())
			{
				HelpMove(help, "Help" + zone.name, zone.name, toolPlace.position, zone.transform.position);
				var trigger = zone.gameObject.AddComponent<OnDragPainterZoneHelpTrigger>();
				trigger.groupId = zone.name;
				trigger.actionObjectToolParent = toolPlace.gameObject;
			}
		}

		// Each secondary item's colour material (the colourising shader's properties) goes to its make-up and to the drag tool.
		static void MakeUpItemMaterials(GameObject[] items, Color[] colours)
		{
			for (int i = 0; i < items.Length; i++)
			{
				var data = items[i].GetComponent<MakeUpSecondaryData>();
				data.material = new Material(Shader.Find("Sprites/Colorize")) { name = data.id };
				data.material.SetColor("_HSL", colours[i]);
				data.material.SetColor("_BackColor", Color.white);
				data.material.SetFloat("_Contrast", 1f);
				data.material.SetFloat("_ApplyPattern", 0f);
				data.applyMaterialForMakeUp = data.applyMaterialForTool = true;
			}
		}

		// The second colour of each tool (pink lipstick, green shadow) is the scene's product; the default first one stays free.
		static void MakeBodyPaintItemLock(GameObject item, string id)
		{
			if (id == "pink_lipstick" || id == "green_shadow") MakeItemLock(item, new Vector2(100, 100), id, PurchaseDefs.SCENE_BODYPAINT, PurchasePopupDefs.SCENE_BODYPAINT);
		}
	}
}
