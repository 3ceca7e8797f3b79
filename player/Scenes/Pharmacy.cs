/*
 * Builds the pharmacy scene in code: MakePharmacy creates the scene, its camera-rendered canvas,
 * the girl's drop zones, the tool scroll and the main zone controller that ties them together. It
 * then passes that controller to MakePharmacyTools for the tool prefabs and to MakePharmacyHelp
 * for the hints. Each scroll item comes from PhToolSource, which pairs a draggable clone prefab
 * with a source prefab. The first three sources also carry pop-up prefabs from PhPadPopUp,
 * PhBloodPressurePopUp and PhUltraSoundPopUp. PhRect, PhBox and PhAnim are the shared builders;
 * layout is in canvas pixels, and world-space offsets are those pixels divided by 72.
 * MakePharmacyHelp must run last, since it reads the blood pressure pop-up prefab and the
 * stethoscope source built earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// Pharmacy: the girl on the left (main zone for the scale, blood pressure and ultrasound; mouth for the thermometer and syrup; the
		// mother's and baby's hearts for the stethoscope), tools and pop-ups at the tool place on the right, the six tools in the scroll
		// along the bottom. The scene canvas is seen by the scene camera; its units are screen pixels from the centre.
		static void MakePharmacy()
		{
			// The returned scene supplies the sceneCamera and initialState used below, and it
			// takes the scroll animator, scroll manager and setup assigned further down.
			var scene = MakeAppScene<PharmacyScene, PharmacyInitState>(ScenesDefinitions.SCENE_PHARMACY, PurchaseDefs.SCENE_PHARMACY, PurchasePopupDefs.SCENE_PHARMACY);
			MakeActivityFrame(scene);
			var cam = scene.sceneCamera;
			// The camera gets a 2D physics raycaster so pointer events can hit the BoxCollider2D
			// zones, keys and tools built below.
			cam.gameObject.AddComponent<Physics2DRaycaster>();
			// The canvas renders through the scene camera, 10 units in front of it, so every
			// PhRect placed under it is laid out by that camera.
			var canvas = Make<Canvas>("SceneCanvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; c.planeDistance = 10; }).transform;

			// This controller is shared by the main zone, the mouth and both hearts, but its own
			// fields are only filled from the block further down, once those zones exist.
			var controller = Make<PharmacyMainZoneController>("MainZoneController");
			// The girl is a zero-sized anchor 300 px left of and 50 px above the canvas centre;
			// all her zones are positioned relative to it.
			var girl = PhRect("Girl", canvas, -300, 50);
			var girlAnim = girl.AddComponent<Animator>();
			// The 300x360 trigger box is centred on the girl, so the mother's heart zone (also at
			// her centre) lies inside it.
			var main = PhBox("MainZone", girl.transform, 0, 0, 300, 360).AddComponent<PharmacyActionZoneMain>();
			main.allowedActionObjects = new[] { ActionObjectType.BASCULE, ActionObjectType.BLOODPRESSURE, ActionObjectType.ULTRASOUND };
			main.releaseRequired = true;
			main.manager = controller;
			main.scene = scene;
			main.girl = girlAnim;
			main.basculeDropSound = "Bascule_Drop";
			main.bloodPressureDropSound = "BloodPressure_Drop";
			main.ultraSoundDropSound = "UltraSound_Drop";
			// The mouth sits 120 px above the girl's centre; the thermometer shown in it starts
			// hidden and is handed to the controller later.
			var mouth = PhBox("Mouth", girl.transform, 0, 120, 80, 80).AddComponent<PharmacyActionZoneGirlMouth>();
			mouth.allowedActionObjects = new[] { ActionObjectType.SIRUO, ActionObjectType.THERMOMETER };
			mouth.controller = controller;
			mouth.numOfSecondsInThermomether = 2;
			mouth.thermomether = PhRect("ThermometerInMouth", mouth.transform, 0, 0);
			mouth.thermomether.SetActive(false);
			// These empty markers carry no components; objectTrigger and zoneOut both sit 200 px
			// below the girl's centre, and zoneIn sits at the mouth.
			foreach (var name in new[] { "objectTrigger", "zoneOut" }) PhRect(name, girl.transform, 0, -200);
			PhRect("zoneIn", mouth.transform, 0, 0);
			var hearts = new PharmacyActionZoneHeart[2];
			for (int i = 0; i < 2; i++)
			{
				// With i = 0 the mother's heart is at the girl's centre (y 0); with i = 1 the
				// baby's heart is at y = -110, below it.
				hearts[i] = PhBox(i == 0 ? "MotherHeart" : "BabyHeart", girl.transform, 0, -110 * i, 80, 80).AddComponent<PharmacyActionZoneHeart>();
				hearts[i].type = i == 0 ? PharmacyActionZoneHeart.TypeOfZone.Mother : PharmacyActionZoneHeart.TypeOfZone.Baby;
				hearts[i].allowedActionObjects = new[] { ActionObjectType.STETHOSCOPE };
				hearts[i].repeatTime = 0.4f;
				hearts[i].controller = controller;
				hearts[i].girlAnimator = girlAnim;
			}
			// Each heart refers to the other, so the two stethoscope zones are linked in both
			// directions.
			hearts[0].otherZone = hearts[1];
			hearts[1].otherZone = hearts[0];

			// The scroll of tool sources and its controller; the scene's states swap its group in.
			var view = PhRect("Scroll", canvas, 0, -300, 700, 110);
			// The 670x100 content fits inside the 700x110 view, with 10 px of padding set on the
			// scroll.
			var scroll = view.AddComponent<InfiniteScrollBase>();
			scroll.content = (RectTransform)PhRect("Content", view.transform, 0, 0, 670, 100).transform;
			scroll.padding = 10;
			// The scroll's Animator gets three 0.2 s states; the scene keeps it as scrollContent.
			scene.scrollContent = PhAnim(view, 0.2f, "Out", "EntryUp", "EntryDemo");
			var scrollManager = Make<PharmacyAppActionObjectController>("ScrollManager", null, s =>
			{
				s.scroll = scroll;
				s.dragPlaceholder = (RectTransform)PhRect("DragPlaceholder", canvas, 0, 0).transform;
			});
			scene.ScrollManager = scrollManager;

			// The order matters: MakePharmacyHelp takes index 0 as the scale and index 5 as the
			// stethoscope. Each assignment inside the list stores a pop-up prefab on the
			// controller while also passing it to its source. The last three tools get none.
			var sources = new List<GameObject>
			{
				PhToolSource("Bascule", ActionObjectType.BASCULE, controller.prefabActivityBascule = PhPadPopUp()),
				PhToolSource("BloodPressure", ActionObjectType.BLOODPRESSURE, controller.prefabActivityBloodPresure = PhBloodPressurePopUp()),
				PhToolSource("UltraSound", ActionObjectType.ULTRASOUND, controller.prefabActivityUltraSound = PhUltraSoundPopUp()),
				PhToolSource("Thermometer", ActionObjectType.THERMOMETER, null),
				PhToolSource("Sirup", ActionObjectType.SIRUO, null),
				PhToolSource("Stethoscope", ActionObjectType.STETHOSCOPE, null),
			};
			scene.setupScene = Make<SceneSetup>("SceneSetup", null, s =>
			{
				s.scroll = scrollManager;
				// The single group id "Free" has to match the scrollIdFree given to the main state
				// below.
				s.prefabGroupConfig = new PrefabGroupConfigList { prefabGroupConfigList = new List<PrefabGroupConfig> { new PrefabGroupConfig { id = "Free", prefabList = sources } } };
			});

			// Init moves on to Main (the free scroll; all six tools done ends it), then Finish.
			var mainState = Make<PharmacyMainState>("MainState", scene.transform, s =>
			{
				s.scene = scene;
				s.controller = controller;
				s.scrollIdFree = "Free";
				s.scrollIdGuied = "Guided";
				s.idVoice = "Pharmacy_Intro_Voice";
				// The finish state is created here and parented to the scene like the main state.
				s.finishState = Make<PharmacyFinishState>("FinishState", scene.transform);
			});
			// This links Init to Main; the main state holds the finish state.
			scene.initialState.nextState = mainState;

			controller.scene = scene;
			controller.scrollController = scrollManager;
			controller.sceneIsMix = true;
			// This is the BoxCollider2D that PhBox added to the main zone; MakePharmacyHelp uses
			// its position as the target of the tool hint.
			controller.mainZone = main.GetComponent<BoxCollider2D>();
			controller.girlAnim = girlAnim;
			controller.thermomether = mouth.thermomether;
			controller.bloodPressureInGirl = PhRect("BloodPressureInGirl", girl.transform, 100, 0).AddComponent<Animator>();
			controller.zoneMom = hearts[0].gameObject;
			controller.zoneBaby = hearts[1].gameObject;
			controller.toolPlaceHolder = PhRect("ToolPlaceHolder", canvas, 300, 50).transform;
			// The pop-up place is a plain world-space Transform, not a canvas rect. It is placed
			// at (300/72, 50/72), about (4.17, 0.69) units, which is the tool place's (300, 50)
			// pixel offset divided by 72.
			controller.prefabActivityPlaceHolder = Make<Transform>("PopUpPlaceHolder");
			controller.prefabActivityPlaceHolder.position = new Vector3(300 / 72f, 50 / 72f, 0);
			// The syrup bar's place is 200 px above the tool place (250 vs 50).
			controller.barPlaceHolder = PhRect("BarPlaceHolder", canvas, 300, 250).transform;
			controller.sirupSourceImagenInUse = BlankSprite("SirupInUse");
			// The random voices trigger sits on the controller's own object and has a single audio
			// id.
			controller.randomVoices = controller.gameObject.AddComponent<NoUserInteractionAudioTrigger>();
			controller.randomVoices.audioIdList = new[] { "Pharmacy_Random_Voice" };
			controller.barPrefab = EngineHost.MakePrefab("SirupBar", go =>
			{
				// The bar's content is 210x30, and its 200x20 fill is centred in it, leaving 5 px
				// on each side.
				var bar = go.AddComponent<RectTransform>().gameObject.AddComponent<ProgressBarController>();
				bar.contentRect = (RectTransform)go.transform;
				bar.contentRect.sizeDelta = new Vector2(210, 30);
				bar.fillRect = (RectTransform)PhRect("Fill", go.transform, 0, 0, 200, 20).transform;
				PhAnim(go, 0.3f, "Out");
			});
			// The tools must be built before the hints: MakePharmacyHelp reads
			// prefabActivityBloodPresure, which was assigned in the sources list above.
			MakePharmacyTools(controller);
			MakePharmacyHelp(scene, controller, sources, hearts, view.transform);
		}

		// The tools brought in by a finished pop-up or by a drag from the scroll, as prefabs the controller instantiates at the tool place.
		static void MakePharmacyTools(PharmacyMainZoneController controller)
		{
			controller.toolBascule = EngineHost.MakePrefab("BasculeTool", go =>
			{
				// For the scale tool, a 200x100 feet zone sits 100 px below the centre with a
				// screen 100 px above it. The press and release listeners are persistent, so they
				// are saved with the prefab.
				var tool = PhTool<PharmacyToolController>(go, ActionObjectType.BASCULE, "Mama_Bascule");
				var foots = PhBox("Foots", go.transform, 0, -100, 200, 100).AddComponent<PharmacyActionZoneBasculeFoots>();
				foots.controller = tool;
				foots.secondsToPush = 2f;
				foots.idOnPush = "Bascule_Push";
				foots.screenAnim = PhRect("Screen", go.transform, 0, 100).AddComponent<Animator>();
				for (int i = 0; i < 2; i++)
				{
					// footsLights has to start empty so that index i is the light just added; i =
					// 0 gives x = -30 and i = 1 gives x = 30.
					foots.footsLights.Add(PhRect("FootLight" + i, foots.transform, 60 * i - 30, 0));
					foots.footsLights[i].SetActive(false);
				}
				var tap = foots.gameObject.AddComponent<TapReceiver>();
				tap.OnDown.AddPersistentListener(foots.OnDonw);
				tap.OnUp.AddPersistentListener(foots.OnRelease);
			});
			controller.toolBloodPresure = EngineHost.MakePrefab("BloodPressureTool", go =>
			{
				// For the blood pressure tool, the bulb, its wire and the screen wire each get a
				// 0.2 s Use state, while the screen gets a 0.3 s Final state.
				var tool = PhTool<PharmacyToolController>(go, ActionObjectType.BLOODPRESSURE, "Mama_BloodPressure");
				var bulb = PhBox("Bulb", go.transform, 100, -100, 100, 100).AddComponent<PharmacyBloodPressureTool>();
				PhAnim(bulb.gameObject, 0.2f, "Use");
				bulb.peraWireAnim = PhAnim(PhRect("BulbWire", go.transform, 50, -50), 0.2f, "Use");
				bulb.screenWireAnim = PhAnim(PhRect("ScreenWire", go.transform, 0, 0), 0.2f, "Use");
				bulb.screenAnim = PhAnim(PhRect("Screen", go.transform, 0, 100), 0.3f, "Final");
				// The screen enters Final through a transition keyed by State and 4. The end of
				// Final raises OnFinishFinalAnim, which the PharmacyBloodPressureScreen added on
				// the same object receives.
				bulb.screenAnim.AddTransition("State", 4, "Final");
				bulb.screenAnim.AddStateEndEvent("Final", "OnFinishFinalAnim");
				bulb.screenAnim.gameObject.AddComponent<PharmacyBloodPressureScreen>().controller = tool;
				bulb.gameObject.AddComponent<TapReceiver>().OnTap.AddPersistentListener(bulb.DoTap);
			});
			controller.toolUltraSound = EngineHost.MakePrefab("UltraSoundTool", go =>
			{
				// For the ultrasound tool, both eco states last 1 s and end with colorToBabys. Two
				// Sprites/Default materials are named Boy and Girl.
				var tool = PhTool<PharmacyToolController>(go, ActionObjectType.ULTRASOUND, "Mama_UltraSound");
				var babies = PhRect("Screen", go.transform, 0, 150).AddComponent<PharmacyUltraSoundSetBabys>();
				var anim = PhAnim(babies.gameObject, 1f, "1BabyEco", "2BabyEco");
				anim.AddStateEndEvent("1BabyEco", "colorToBabys");
				anim.AddStateEndEvent("2BabyEco", "colorToBabys");
				babies.oneBaby = Make<SpriteRenderer>("OneBaby", babies.transform);
				babies.twoBabysFirst = Make<SpriteRenderer>("TwinFirst", babies.transform);
				babies.twoBabysSecond = Make<SpriteRenderer>("TwinSecond", babies.transform);
				babies.babysMaterial = new List<Material> { new Material(Shader.Find("Sprites/Default")) { name = "Boy" }, new Material(Shader.Find("Sprites/Default")) { name = "Girl" } };
				babies.secondsToHideTool = 1f;
				babies.controller = tool;
				// The belly zone (left) and the probe (right) sit at the same height, 300 px
				// apart. The belly and the babies' screen refer to each other through babies.zone
				// and belly.screenController.
				var belly = PhBox("Belly", go.transform, -150, -50, 140, 140).AddComponent<PharmacyActionZoneUltraSound>();
				belly.allowedActionObjects = new[] { ActionObjectType.ULTRASOUND };
				belly.repeatTime = 1f;
				belly.screenAnim = PhRect("Noise", babies.transform, 0, 0).AddComponent<Animator>();
				belly.screenController = babies;
				belly.idAction = "UltraSound_Scan";
				babies.zone = belly;
				var probe = PhBox("Probe", go.transform, 150, -50, 80, 80).AddComponent<PharmacyUltraSoundActionObject>();
				probe.gameObject.AddComponent<Rigidbody2D>();
				probe.type = ActionObjectType.ULTRASOUND;
				probe.dragId = "UltraSound_Drag";
				probe.dropId = "UltraSound_Drop";
			});
			// The thermometer tool only adds a screen animator to the common PhTool setup.
			controller.thermomehterScreen = EngineHost.MakePrefab("ThermometerTool", go =>
				PhTool<PharmacyThermometerToolController>(go, ActionObjectType.THERMOMETER, "Mama_ThermometerWait").screenAnim = PhRect("Screen", go.transform, 0, 0).AddComponent<Animator>());
			controller.sirupVessel = EngineHost.MakePrefab("SirupTool", go =>
			{
				var tool = PhTool<PharmacySirupToolController>(go, ActionObjectType.SIRUO, "Mama_SirupWait");
				var bottle = PhBox("Bottle", go.transform, 0, 0, 120, 120).AddComponent<PharmacyActionZoneSirupBottle>();
				bottle.allowedActionObjects = new[] { ActionObjectType.SIRUO };
				bottle.controller = tool;
			});
			controller.stethoscopeBar = EngineHost.MakePrefab("StethoscopeTool", go =>
			{
				// The two counters each get an Animator and a TextMesh, with the baby's on the
				// left and the mother's on the right.
				var tool = PhTool<PharmacyStethoscopeToolController>(go, ActionObjectType.STETHOSCOPE, "Mama_StethoscopeWait");
				tool.babyAnim = PhRect("BabyCounter", go.transform, -60, 0).AddComponent<Animator>();
				tool.motherAnim = PhRect("MotherCounter", go.transform, 60, 0).AddComponent<Animator>();
				tool.babyTextCounter = tool.babyAnim.gameObject.AddComponent<TextMesh>();
				tool.motherTextCounter = tool.motherAnim.gameObject.AddComponent<TextMesh>();
			});
		}

		/// <summary>
		/// Every tool prefab passes through here: it gets a RectTransform, 0.3 s In and Out states,
		/// its type and the girl's animation name. The generic return lets each caller then set
		/// subclass fields.
		/// </summary>
		static T PhTool<T>(GameObject go, ActionObjectType type, string girlAnimation) where T : PharmacyToolController
		{
			go.AddComponent<RectTransform>();
			PhAnim(go, 0.3f, "In", "Out");
			var tool = go.AddComponent<T>();
			tool.type = type;
			tool.animationName = girlAnimation;
			return tool;
		}

		// A scroll item and the tool it sends out when dragged (carrying its pop-up, if any).
		static GameObject PhToolSource(string name, ActionObjectType type, GameObject activity)
		{
			// The clone is the object actually dragged out of the scroll. The thermometer gets a
			// 40x40 trigger box while the others get 80x80. Syrup gets the spoon subclass with
			// Full and Consume states and a Liquid image. Audio ids follow the name, e.g.
			// "Bascule" gives "Bascule_Drag" and "Bascule_Drop".
			var clone = EngineHost.MakePrefab(name, go =>
			{
				go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(80, 80);
				var box = go.AddComponent<BoxCollider2D>();
				box.size = type == ActionObjectType.THERMOMETER ? new Vector2(40, 40) : new Vector2(80, 80);
				box.isTrigger = true;
				go.AddComponent<Rigidbody2D>();
				var tool = type == ActionObjectType.SIRUO ? go.AddComponent<PharmacyActionObjectSirup>() : go.AddComponent<PharmacyActionObjectTool>();
				tool.type = type;
				tool.audioIdDrag = name + "_Drag";
				tool.audioIdDrop = name + "_Drop";
				if (tool is PharmacyActionObjectSirup spoon)
				{
					PhAnim(go, 0.3f, "Full", "Consume");
					spoon.liquid = Make<Image>("Liquid", go.transform);
				}
				// Only the scale, blood pressure and ultrasound sources pass a pop-up, so only
				// their clones carry PharmacyDataTool.
				if (activity != null) go.AddComponent<PharmacyDataTool>().activityPrefab = activity;
			});
			// The source is the item that stays in the scroll, with a 100x100 box that is not a
			// trigger. MakePharmacyHelp later reaches the clone through this source's
			// AppActionObjectInstantiate prefab.
			return EngineHost.MakePrefab(name + "Source", go =>
			{
				go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
				go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
				var source = go.AddComponent<PharmacyActionObjectToolInstantiate>();
				source.type = type;
				source.prefab = clone;
				MakePharmacyItemLock(go, type);
			});
		}

		// A tool's pop-up: it closes (particles, then its Close animation) once its zones are finished, then brings in the tool and goes.
		// Its pieces are in a content of the scene canvas' scale (pixels), the pop-up itself goes in world space.
		static PharmacyPopUpActivityBase PhPopUp(GameObject go, out Transform content)
		{
			go.AddComponent<RectTransform>();
			content = PhRect("Content", go.transform, 0, 0).transform;
			// A 1/72 scale makes child offsets given in pixels come out in world units, matching
			// the 72 px per unit used for the pop-up place.
			content.localScale = Vector3.one / 72f;
			var popUp = go.AddComponent<PharmacyPopUpActivityBase>();
			popUp.canvasGroup = go.AddComponent<CanvasGroup>();
			popUp.animator = PhAnim(go, 0.3f, "Open", "Close");
			go.AddComponent<ParticlesController>().playOnStart = false;
			popUp.timeToFinishAfterParticles = 0.5f;
			// The listeners run in the order they are added, so PrefabDone comes before Destroy on
			// OnClosed.
			popUp.OnClosed.AddPersistentListener(popUp.PrefabDone);
			popUp.OnClosed.AddPersistentListener(popUp.Destroy);
			return popUp;
		}

		// Scale: a 3x3 number pad (1 top left, 100 px keys 110 apart) and its screen.
		static GameObject PhPadPopUp()
		{
			return EngineHost.MakePrefab("BasculePopUp", go =>
			{
				var pad = go.AddComponent<PharmacyBasculePopUpControllerPad>();
				pad.controller = PhPopUp(go, out var content);
				pad.idTouchNumber = "Pad_Number";
				pad.idTouchWrongNumber = "Pad_Wrong";
				pad.audioCorrectSequence = "Pad_Correct";
				pad.zeroSprite = BlankSprite("Zero");
				pad.state2 = BlankSprite("State2");
				pad.state3 = BlankSprite("State3");
				pad.screenIcon = Make<Image>("ScreenIcon", content);
				// The screen has three digit renderers, created in order 0 to 2.
				for (int i = 0; i < 3; i++) pad.screenDigits.Add(Make<SpriteRenderer>("ScreenDigit" + i, content));
				for (int n = 1; n <= 9; n++)
				{
					// The keys form a grid from n: n = 1 gives (-110, 110) at the top left, n = 5
					// gives (0, 0), and n = 9 gives (110, -110).
					var key = PhBox("Number" + n, content, 110 * ((n - 1) % 3) - 110, 110 - 110 * ((n - 1) / 3), 100, 100);
					var button = key.AddComponent<PharmacyBasculePopUpButtons>();
					button.manager = pad;
					button.number = n;
					button.anim = PhAnim(key, 0.5f, "Shine", "Shine_Off");
					button.buttonImage = key.AddComponent<SpriteRenderer>();
					button.numberImage = Make<SpriteRenderer>("Digit", key.transform);
					button.buttonPressImage = BlankSprite("KeyPressed");
					button.numberPressImage = BlankSprite("DigitPressed");
					key.AddComponent<TapReceiver>().OnTap.AddPersistentListener(button.DoTap);
					pad.numbers.Add(key);
					// numbersImage is filled in the same order as numbers, so index n-1 in both
					// refers to key n.
					pad.numbersImage.Add(BlankSprite("Digit" + n));
				}
			});
		}

		// Blood pressure: the cuff (right) goes onto the arm (top), which turns on the swipe strip (bottom) and its help.
		static GameObject PhBloodPressurePopUp()
		{
			return EngineHost.MakePrefab("BloodPressurePopUp", go =>
			{
				var popUp = PhPopUp(go, out var content);
				// The arm is the first of the pop-up's two zones. Its lists name the swipe and its
				// help, which both start disabled.
				var arm = PhBox("Arm", content, -100, 60, 140, 140).AddComponent<PharmacyActionZoneArmBloodPressure>();
				arm.allowedActionObjects = new[] { ActionObjectType.BLOODPRESSURE };
				arm.releaseRequired = true;
				arm.managerPopUp = popUp;
				arm.dropId = "Cuff_Drop";
				var swipe = PhBox("Swipe", content, -100, -120, 240, 80).AddComponent<PharmacyActionZonePopUpSwipe>();
				swipe.direction = Direction2D.RIGHT;
				swipe.managerPopUp = popUp;
				swipe.enabled = false;
				var help = swipe.gameObject.AddComponent<OnNotFinishedActionZoneHelpTrigger>();
				help.groupId = "Swipe";
				help.enabled = false;
				arm.zonesToActivate.Add(swipe);
				arm.helpsToActivate.Add(help);
				popUp.zones.Add(arm);
				popUp.zones.Add(swipe);
				// The cuff starts at (120, -120), the point where the Cuff hint in
				// MakePharmacyHelp begins.
				var cuff = PhBox("Cuff", content, 120, -120, 100, 60).AddComponent<PharmacyActionObjectMetalBloodPressureActivity>();
				cuff.gameObject.AddComponent<Rigidbody2D>();
				cuff.type = ActionObjectType.BLOODPRESSURE;
				cuff.dragId = "Cuff_Drag";
				cuff.dropId = "Cuff_Drop";
			});
		}

		// Ultrasound: a grey button to swipe right (top) and two green buttons to switch on (below).
		static GameObject PhUltraSoundPopUp()
		{
			return EngineHost.MakePrefab("UltraSoundPopUp", go =>
			{
				var popUp = PhPopUp(go, out var content);
				// Three zones in all are registered on this pop-up: the grey button at (0, 100)
				// and two green buttons at x = -60 and x = 60, y = -60.
				var grey = PhBox("GreyButton", content, 0, 100, 240, 80).AddComponent<PharmacyActionZoneGreyButtonsUltraSound>();
				grey.direction = Direction2D.RIGHT;
				grey.controller = popUp;
				grey.buttonAnim = PhAnim(grey.gameObject, 0.3f, "Swipe");
				grey.actionAudioId = "UltraSound_Swipe";
				popUp.zones.Add(grey);
				for (int i = 0; i < 2; i++)
				{
					var key = PhBox("GreenButton" + i, content, 120 * i - 60, -60, 100, 100);
					key.AddComponent<Image>();
					var green = key.AddComponent<PharmacyActionZoneGreenButtonsUltraSound>();
					green.controller = popUp;
					green.on = BlankSprite("GreenOn");
					green.off = BlankSprite("GreenOff");
					green.actionAudioId = "UltraSound_Button";
					key.AddComponent<TapReceiver>().OnTap.AddPersistentListener(green.DoAction);
					popUp.zones.Add(green);
				}
			});
		}

		// A rect at (x, y) pixels from its parent's centre.
		static GameObject PhRect(string name, Transform parent, float x, float y, float w = 0, float h = 0)
		{
			// When w and h are left at 0, the rect has zero size and serves only as a position
			// marker.
			var rt = Make<RectTransform>(name, parent);
			rt.anchoredPosition = new Vector2(x, y);
			rt.sizeDelta = new Vector2(w, h);
			return rt.gameObject;
		}

		// A rect with a trigger box of its size (zones, keys, dragged pieces).
		static GameObject PhBox(string name, Transform parent, float x, float y, float w, float h)
		{
			var go = PhRect(name, parent, x, y, w, h);
			var box = go.AddComponent<BoxCollider2D>();
			// The trigger box takes the same size as the rect, so a zone's hit area is exactly its
			// drawn size.
			box.size = new Vector2(w, h);
			box.isTrigger = true;
			return go;
		}

		/// <summary>
		/// Every listed state gets the same length, and with no states given this returns a plain
		/// Animator.
		/// </summary>
		static Animator PhAnim(GameObject go, float seconds, params string[] states)
		{
			var anim = go.AddComponent<Animator>();
			foreach (var s in states) anim.SetStateLength(s, seconds);
			return anim;
		}

		// Pharmacy's hints: a hand from the scale (first in the scroll) to the girl until the scale is first touched; the hearts not yet
		// listened to while the stethoscope is dragged; in the blood pressure pop-up (at the pop-up place, its content in pixels) the
		// cuff onto the arm until first dragged, then the swipe until it is done.
		static void MakePharmacyHelp(PharmacyScene scene, PharmacyMainZoneController controller, List<GameObject> sources, PharmacyActionZoneHeart[] hearts, Transform scroll)
		{
			// There are three hint groups, Tool, Cuff and Swipe; each trigger's groupId below has
			// to match one of them.
			var help = MakeHelpManager(scene, HelpTimes("Tool", 3, 3, 5, -1, false), HelpTimes("Cuff", 1, 3, 3), HelpTimes("Swipe", 1, 3, 3));
			// The -275 px start equals the content's left edge (-335) plus the padding (10) plus
			// half of a 100 px source (50). Dividing by 72 converts it to world units.
			HelpMove(help, "HelpTool", "Tool", scroll.position + new Vector3(-275 / 72f, 0, 0), controller.mainZone.transform.position);
			sources[0].AddComponent<OnVisibleAndNotFirstPotentialDragHelpTrigger>().groupId = "Tool";
			// The trigger goes on the stethoscope's clone, so it only acts while the tool is being
			// dragged. The group ids and searched zones are the heart names, MotherHeart and
			// BabyHeart, and each heart gets its own hand hint.
			var stethoscope = sources[5].GetComponent<AppActionObjectInstantiate>().prefab.AddComponent<OnDragAndNotFinishZoneHelpTrigger>();
			stethoscope.groupId = stethoscope.searchedZone = hearts[0].name;
			stethoscope.groupId2 = stethoscope.searchedZone2 = hearts[1].name;
			foreach (var heart in hearts) HelpHand(help, "Help" + heart.name, heart.name, heart.transform.position);
			// This converts a pixel offset inside a pop-up into a world position around the pop-up
			// place, using the 1/72 content scale.
			Vector3 PopUp(float x, float y) { return controller.prefabActivityPlaceHolder.position + new Vector3(x, y, 0) / 72f; }
			// The hint runs from the cuff's (120, -120) to the arm's (-100, 60), the same offsets
			// used in PhBloodPressurePopUp.
			HelpMove(help, "HelpCuff", "Cuff", PopUp(120, -120), PopUp(-100, 60));
			controller.prefabActivityBloodPresure.GetComponentInChildren<PharmacyActionObjectMetalBloodPressureActivity>().gameObject.AddComponent<OnVisibleAndNotFirstDragHelpTrigger>().groupId = "Cuff";
			// The swipe box spans x -220 to 20 at y -120, so this hint moves rightward across it,
			// matching the zone's RIGHT direction.
			HelpMove(help, "HelpSwipe", "Swipe", PopUp(-200, -120), PopUp(0, -120));
		}

		// The scroll's last two tools, syrup and stethoscope, are the scene's product: the first four (as many as the scene points
		// ask for) stay free.
		static void MakePharmacyItemLock(GameObject source, ActionObjectType type)
		{
			// Enum concatenation gives ids such as "STETHOSCOPESource". The 100x100 lock size
			// matches the source's box.
			if (type == ActionObjectType.SIRUO || type == ActionObjectType.STETHOSCOPE)
				MakeItemLock(source, new Vector2(100, 100), type + "Source", PurchaseDefs.SCENE_PHARMACY, PurchasePopupDefs.SCENE_PHARMACY);
		}
	}
}
