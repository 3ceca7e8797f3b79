/*
 * Builds the Kindergarten scene in code: the camera, the scene audio, a tool scroll on a camera
 * canvas with one scroll group per room, two babies with their tap, hair, bubble, drop, diaper and
 * mouth zones, the shared bath, changer and table zones, the room states and the hints. The three
 * room controllers are made before the babies because every baby part points back at one of them.
 * The baby loop fills per-room collider lists and boy/girl arrays (index 0 boy, 1 girl), which the
 * changer, the table and the states read after the loop. The states chain Init, Bathroom, Room,
 * Kitchen, Finish; each one turns its room's colliders on at its start and off at its end.
 */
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
		// Kindergarten (world units, 72 pixels a unit, camera at the origin): the boy at x = -4, the girl at x = 4; heads (hair) at
		// y = 2.5, mouths at 1.6, bodies (bubbles, drops, tap) at 0.5, diapers at -1.2 (in front); the bath water, the changer and the
		// kitchen table in the middle; the tool scroll at the bottom (screen y 110). Zones are off until their state turns them on.
		public static readonly float[] KinderBabyX = { -4f, 4f };

		// A recycling tool scroll at the bottom of a canvas: a 400x100 view whose items are laid along a 670 px wide content.
		static KidergartenScroll MakeToolScroll(Transform canvas)
		{
			// The view sits 250 px below the centre. With the centre at y 360, as in the other
			// scenes' screen points, that is screen y 110 from the layout note above.
			var view = UiBox<Image>("Scroll", canvas, new Vector2(0, -250), new Vector2(400, 100));
			// The content is wider than the 400 px view (670 against 400), so it has room to be
			// dragged sideways.
			var content = UiBox<RectTransform>("Content", view.transform, Vector2.zero, new Vector2(670, 100));
			var rect = view.gameObject.AddComponent<ScrollRect>();
			rect.content = content;
			rect.vertical = false;
			rect.inertia = false;
			// With Unrestricted movement the ScrollRect neither clamps the content nor springs it
			// back. With inertia off it stops when the drag ends, and with vertical off only
			// horizontal drags move it.
			rect.movementType = ScrollRect.MovementType.Unrestricted;
			var scroll = view.gameObject.AddComponent<KidergartenScroll>();
			scroll.content = content;
			scroll.padding = 10;
			return scroll;
		}

		static void MakeKindergarten()
		{
			string name = ScenesDefinitions.SCENE_KINDERGARTEN;
			// The scene is built with its own purchase and purchase-popup ids; its initialState is
			// made as a KindergartenInitState, which the cast further down relies on.
			var scene = MakeAppScene<KindergartenScene, KindergartenInitState>(name, PurchaseDefs.SCENE_KINDERGARTEN, PurchasePopupDefs.SCENE_KINDERGARTEN);
			var cam = scene.sceneCamera;
			// A Physics2DRaycaster lets the event system send pointer events to the 2D colliders
			// of the babies and the zones through this camera.
			cam.gameObject.AddComponent<Physics2DRaycaster>();
			MakeActivityFrame(scene);
			scene.audioConfig = Make<AudioManagerPerScene>("SceneAudio");
			Make<AudioGroupLayered>("LayeredMusic", scene.audioConfig.transform, g => g.layers = new[] { Clip("Kinder_layer1", 8f), Clip("Kinder_layer2", 8f), Clip("Kinder_layer3", 8f) });
			// Each id becomes a PlayAudioId child named by that id, so a zone or state that names
			// an id (for example the changer's "Drop_Diapper") has a matching player in the
			// scene's audio.
			foreach (var id in new[] { "Bathroom_Init_State", "Room_Init_State", "kitchen_Init_Voice", "Finish_State", "Kindergarten_Polaroid", "Drag_Thermometer", "Drag_AromaticSalt", "Drop_Diapper" })
				Make<PlayAudioId>(id, scene.audioConfig.transform, p => { p.audioId = id; p.clip = Clip(id, 1f); });

			// The tool scroll on a camera canvas, its controller and the scroll groups of the three rooms
			var canvas = Make<Canvas>("ToolsCanvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; c.planeDistance = 10; });
			// Without a raycaster on this canvas, drags on the scroll items would not reach them.
			canvas.gameObject.AddComponent<GraphicRaycaster>();
			var scroll = MakeToolScroll(canvas.transform);
			scene.scrollContent = scroll.gameObject.AddComponent<Animator>();
			// The drag placeholder lives on the tools canvas, so it shares the scroll's screen
			// space.
			var tools = Make<KindergartenActionObjectController>("ToolsController", null, c => { c.scroll = scroll; c.dragPlaceholder = Make<RectTransform>("DragPlaceholder", canvas.transform); });
			scene.ScrollManager = tools;
			scene.rooms = Make<Animator>("Rooms");
			scene.setupScene = Make<SceneSetup>("SceneSetup", null, s =>
			{
				s.scroll = tools;
				// The group ids Bathroom, Room and Kitchen match the scrollId each state sets
				// below, so each state can pick its own tools for the scroll.
				s.prefabGroupConfig = new PrefabGroupConfigList { prefabGroupConfigList = new List<PrefabGroupConfig>
				{
					KinderGroup("Bathroom", ActionObjectType.GEL, ActionObjectType.BATHROOMTHERMOMETHER, ActionObjectType.AROMATICSALT),
					KinderGroup("Room", ActionObjectType.COMB, ActionObjectType.TOWEL, ActionObjectType.DIAPPER),
					KinderGroup("Kitchen", ActionObjectType.FEEDINGBOTTLE, ActionObjectType.FRUITPLATE, ActionObjectType.PORRIDGEPLATE),
				} };
			});

			// The babies: looks, tap, hair, bubbles, drops, diaper, mouth; the shared animators controller
			var babies = Make<KindergartenBabyAnimatorsControllers>("Babies", null, a => { a.timeToRandomCommon = 8f; a.babysAnimator = a.gameObject.AddComponent<Animator>(); });
			// The looks controller shares the Babies object with the animators controller. It
			// receives both babies' renderers in the baby loop.
			var looks = babies.gameObject.AddComponent<KindergartenBabyController>();
			// All five look lists are filled in one loop, so index i refers to the same look in
			// skins, eyes and hair.
			for (int i = 0; i < 5; i++)
			{
				// Each skin and eye colour gets its own material built on the Sprites/Default
				// shader.
				looks.skins.Add(new Material(Shader.Find("Sprites/Default")) { name = "Skin" + i });
				looks.eyesBrown.Add(new Material(Shader.Find("Sprites/Default")) { name = "EyesBrown" + i });
				looks.eyesIris.Add(BlankSprite("Iris" + i));
				looks.eyeLash.Add(BlankSprite("EyeLash" + i));
				looks.hairBasedOnSkin.Add(BlankSprite("Hair" + i));
				looks.tailsBasedOnSkin.Add(BlankSprite("Tails" + i));
				looks.messyHairBasedOnSkin.Add(BlankSprite("MessyHair" + i));
			}
			// The bath, room and kitchen controllers all share the scroll controller, the scene
			// and the babies' animators controller.
			var bath = Make<KindergartenBathrromController>("Bathroom", null, b => { b.scroll_controller = tools; b.scene = scene; b.animController = babies; });
			var room = Make<KindergartenRoomController>("Room", null, r => { r.scroll_controller = tools; r.scene = scene; r.animController = babies; });
			var kitchen = Make<KindergartenKitchenController>("Kitchen", null, k => { k.scene = scene; k.scroll_controller = tools; k.animController = babies; k.numOfSecondsAfterBathroom = 1f; });
			bath.babysAnim = Make<Animator>("Shower");
			bath.sequenceBubbles = KinderSequence("BubblesGirl", bath.transform);
			bath.sequenceBubblesBoy = KinderSequence("BubblesBoy", bath.transform);
			room.sequence = KinderSequence("CombGirl", room.transform);
			room.sequenceBoy = KinderSequence("CombBoy", room.transform);
			room.sequenceTowel = KinderSequence("TowelGirl", room.transform);
			room.sequenceBoyTowel = KinderSequence("TowelBoy", room.transform);

			// The three zone lists become the states' on and off lists. hairZones is only added to
			// the Room state's off list.
			var bathZones = new List<BoxCollider2D>();
			var roomZones = new List<BoxCollider2D>();
			var kitchenZones = new List<BoxCollider2D>();
			var hairZones = new List<BoxCollider2D>();
			var diapers = new GameObject[2];
			var toilets = new SpriteRenderer[2];
			var diaperSprites = new SpriteRenderer[2];
			var mouths = new KindergartenBabyMouthActionZone[2];
			var babyAnims = new Animator[2];
			for (int b = 0; b < 2; b++)
			{
				// b == 0 is the boy, so he takes KinderBabyX[0] = -4 and stands on the left, with
				// the girl at +4.
				bool boy = b == 0;
				string who = boy ? "Boy" : "Girl";
				float x = KinderBabyX[b];
				// Every part below is a child of this object, so the local positions that follow
				// are measured from x = -4 or x = 4.
				var baby = Make<Animator>(who, babies.transform, a => a.transform.position = new Vector3(x, 0, 0));
				babyAnims[b] = baby;
				// The touch object sits at local z -0.5, in front of the baby's other sprites.
				var touch = Make<KindergartenBabysTouch>(who + "Touch", baby.transform, t => { t.transform.localPosition = new Vector3(0, 0, -0.5f); t.type = boy ? KindergartenBabysTouch.babyType.BOY : KindergartenBabysTouch.babyType.GIRL; t.controller = babies; });
				// This box is made enabled and then turned into a solid collider, unlike the zone
				// boxes. Its offset (0, 0.5) and height 3.4 cover local y -1.2 to 2.2. The room
				// controller and the changer keep it as colliderAnimBoy or colliderAnimGirl.
				var touchBox = KinderBox(touch.gameObject, new Vector2(0, 0.5f), new Vector2(2.6f, 3.4f), true);
				touchBox.isTrigger = false;
				var tap = touch.gameObject.AddComponent<ButtonSimple>();
				tap.target = touch.gameObject;
				tap.Action = "OnTap";

				// Looks picked at random on start
				var mask = new[] { new GameObject(who + "EyesChinese"), new GameObject(who + "EyesRegular") };
				foreach (var m in mask) m.transform.SetParent(baby.transform, false);
				var lash = Make<SpriteRenderer>(who + "EyeLash", baby.transform);
				var hairBase = Make<SpriteRenderer>(who + "HairBase", baby.transform);
				// Body and head form the skin list, so both take the same skin.
				var skin = new List<SpriteRenderer> { Make<SpriteRenderer>(who + "Body", baby.transform), Make<SpriteRenderer>(who + "Head", baby.transform) };
				var iris = new List<SpriteRenderer> { Make<SpriteRenderer>(who + "IrisL", baby.transform), Make<SpriteRenderer>(who + "IrisR", baby.transform) };
				var brows = new List<SpriteRenderer> { Make<SpriteRenderer>(who + "BrowL", baby.transform), Make<SpriteRenderer>(who + "BrowR", baby.transform) };

				// Messy hair: the central tuft, and for the girl top and bottom tail tufts with their tails
				var messy = Make<KindergartenMessyHairController>(who + "MessyHair", baby.transform, m => { m.controller = room; m.babyAnim = baby; m.sequence = KinderSequence(who + "Comb", baby.transform); });
				var hair = Make<KindergartenHairController>(who + "Hair", baby.transform, h => { h.baby = boy ? KindergartenHairController.typeOfBaby.Boy : KindergartenHairController.typeOfBaby.Girl; h.messyHairController = messy; });
				var hairType = boy ? KidergartenActionZoneCombHair.babyType.BOY : KidergartenActionZoneCombHair.babyType.GIRL;
				// The central tuft zone is at local y 2.5, the head height in the layout note, and
				// is 1.2 by 0.8. Its box goes into hairZones and starts off.
				hair.centralMessyHair.Add(KinderHairZone(who + "HairCentral", baby.transform, new Vector3(0, 2.5f, 0), new Vector2(1.2f, 0.8f), hairType, messy, hairZones));
				if (!boy)
				{
					// Only the girl has tail tufts, both at x 0.9: the top one at y 2.9 and the
					// bottom one at y 2.1, each 0.6 square.
					hair.topTailMessyHair.Add(KinderHairZone(who + "HairTopTail", baby.transform, new Vector3(0.9f, 2.9f, 0), new Vector2(0.6f, 0.6f), hairType, messy, hairZones));
					hair.bottomTailMessyHair.Add(KinderHairZone(who + "HairBottomTail", baby.transform, new Vector3(0.9f, 2.1f, 0), new Vector2(0.6f, 0.6f), hairType, messy, hairZones));
					// One tail object goes into upTails and one into bottomTails. Each starts
					// hidden and is also registered as a girl tail look.
					foreach (var tails in new[] { hair.upTails, hair.bottomTails })
					{
						var tail = Make<SpriteRenderer>(who + "Tail" + tails.Count, baby.transform);
						tail.gameObject.SetActive(false);
						tails.Add(tail.gameObject);
						looks.hairBaseGirlTails.Add(tail);
					}
				}

				// Bath bubbles on the body
				var bubbles = Make<BabyBubblesController>(who + "BubblesController", baby.transform, c => { c.type = boy ? BabyBubblesController.babyType.BOY : BabyBubblesController.babyType.GIRL; c.controller = bath; c.babyAnim = baby; c.sequence = KinderSequence(who + "Bubbles", baby.transform); });
				var bubbleZone = Make<KindergartenBublesZone>(who + "BubblesZone", baby.transform, z => { z.controller = bubbles; z.allowedActionObjects = new[] { ActionObjectType.GEL }; });
				// The bubble zone accepts only the gel. Its 1.6-unit box is centred on the body at
				// local y 0.5, and the box goes into the bath's zone list.
				bathZones.Add(KinderBox(bubbleZone.gameObject, new Vector2(0, 0.5f), new Vector2(1.6f, 1.6f), false));
				bubbleZone.bubblesAnim = Make<Animator>(who + "BubblesAnim", bubbleZone.transform);
				// The hide component on the bubbles animator points back at its zone.
				bubbleZone.bubblesAnim.gameObject.AddComponent<KindergartenBubblesHide>().zone = bubbleZone;
				bubbles.zones.Add(bubbleZone);

				// Water drops wiped with the towel
				var gotas = Make<KindergartenGotasController>(who + "Drops", baby.transform, g => { g.controller = room; g.babyAnimator = baby; g.sequence = KinderSequence(who + "Towel", baby.transform); });
				// The drop zone accepts only the towel and reports to this baby's drops
				// controller.
				var drop = Make<KindergartenTowelActionZone>(who + "DropsZone", baby.transform, z => { z.type = boy ? KindergartenTowelActionZone.babyType.BOY : KindergartenTowelActionZone.babyType.GIRL; z.controller = gotas; z.allowedActionObjects = new[] { ActionObjectType.TOWEL }; });
				drop.gameObject.AddComponent<Animator>();
				// The towel box is 1.4 square on the body and belongs to the room's zones.
				roomZones.Add(KinderBox(drop.gameObject, new Vector2(0, 0.5f), new Vector2(1.4f, 1.4f), false));
				gotas.gotasZones.Add(drop);
				// The bath controller also drives these drop animators: GetComponent finds the
				// Animator added to the drop object two lines up.
				bath.gotas.Add(drop.GetComponent<Animator>());

				// The diaper (opened by the changer, closed by a swipe), the potty and the diaper look on the body
				diapers[b] = Make<KindergartenDipperSwipeZone>(who + "Diaper", baby.transform, d => { d.controller = room; d.babyAnimator = baby; d.direction = Direction2D.HORIZONTAL; d.gameObject.AddComponent<Animator>(); }).gameObject;
				diapers[b].transform.localPosition = new Vector3(0, -1.2f, -1);
				diapers[b].AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
				diapers[b].SetActive(false);
				// The potty and diaper-look sprites go into arrays that the changer and the Room
				// state read after the loop.
				toilets[b] = Make<SpriteRenderer>(who + "Potty", baby.transform);
				diaperSprites[b] = Make<SpriteRenderer>(who + "DiaperLook", baby.transform);

				// Mouth and the kitchen placeholders
				mouths[b] = Make<KindergartenBabyMouthActionZone>(who + "Mouth", baby.transform, m =>
				{
					// Each mouth accepts only its own baby's teat, fork and spoon types. These are
					// the same types KinderBottle and KinderPlate give the boy's or girl's tips,
					// so a girl's spoon does not feed the boy.
					m.type = boy ? KindergartenBabyMouthActionZone.typeOfBaby.BOY : KindergartenBabyMouthActionZone.typeOfBaby.GIRL;
					m.controller = kitchen;
					m.scene = scene;
					m.sequenceFeedingBottle = KinderSequence(who + "Drink", baby.transform);
					m.allowedActionObjects = boy ? new[] { ActionObjectType.FEEDINGBOTTLEBOY, ActionObjectType.FORKBOY, ActionObjectType.SPOONBOY }
						: new[] { ActionObjectType.FEEDINGBOTTLEGIRL, ActionObjectType.FORKGIRL, ActionObjectType.SPOONGIRL };
				});
				// The mouth sits at local y 1.6 with a 0.8 by 0.6 box in the kitchen's list.
				mouths[b].transform.localPosition = new Vector3(0, 1.6f, 0);
				kitchenZones.Add(KinderBox(mouths[b].gameObject, Vector2.zero, new Vector2(0.8f, 0.6f), false));
				// Both places have no parent, so these are world positions. Bottles go at x = ±6.4
				// (x × 1.6) and plates at x = ±2.4 (x × 0.6), at z -2, in front of the babies.
				var bottlePlace = Make<Transform>(who + "BottlePlace", null, t => t.position = new Vector3(x * 1.6f, -1f, -2));
				var platePlace = Make<Transform>(who + "PlatePlace", null, t => t.position = new Vector3(x * 0.6f, 0.5f, -2));

				if (boy)
				{
					// The boy's messy hair list holds only his central tuft, because he has no
					// tails.
					looks.chineseMaskBoy = mask[0]; looks.regularMaskBoy = mask[1]; looks.eyeLashBoy = lash; looks.hairBaseBoy = hairBase; looks.boySkin = skin; looks.eyesIrisBoy = iris; looks.eyesBrownBoy = brows;
					looks.boyHair = hair; looks.messyHairBoy = hair.centralMessyHair.ConvertAll(h => h.GetComponent<SpriteRenderer>());
					babies.babyBoy = baby;
					bath.boyBubblesController = bubbles; bath.boyHairController = messy;
					room.boyHairController = messy; room.boyGotasController = gotas; room.colliderAnimBoy = touchBox;
					kitchen.boyMouthZone = mouths[b]; kitchen.boyPlaceHolderFeedingBottle = bottlePlace; kitchen.boyPlaceHolder = platePlace;
				}
				else
				{
					looks.chineseMaskGirl = mask[0]; looks.regularMaskGirl = mask[1]; looks.eyeLashGirl = lash; looks.hairBaseGirl = hairBase; looks.girlSkin = skin; looks.eyesIrisGirl = iris; looks.eyesBrownGirl = brows;
					looks.girlHair = hair;
					// The girl's messy hair list takes the one entry of each tuft list: central,
					// top tail and bottom tail.
					looks.messyHairgirl = new List<SpriteRenderer> { hair.centralMessyHair[0].GetComponent<SpriteRenderer>(), hair.topTailMessyHair[0].GetComponent<SpriteRenderer>(), hair.bottomTailMessyHair[0].GetComponent<SpriteRenderer>() };
					babies.babyGirl = baby;
					bath.girlBubblesController = bubbles; bath.girlHairController = messy;
					room.girlHairController = messy; room.girlGotasController = gotas; room.colliderAnimGirl = touchBox;
					kitchen.girlMouthZone = mouths[b]; kitchen.girlPlaceHolderFeedingBottle = bottlePlace; kitchen.girlPlaceHolder = platePlace;
				}
			}

			// Bath: the thermometer and the salts in the water, the steam, the salt bubbles
			var water = Make<KindergartenThermometherActionZone>("BathWater", null, z =>
			{
				z.controller = bath;
				z.scroll_controller = tools;
				// These two values set how the thermometer zone finishes and how its bar fills.
				z.secondsToFinish = 3;
				z.percentageToBar = 20f;
				z.allowedActionObjects = new[] { ActionObjectType.BATHROOMTHERMOMETHER };
				z.vaho = Make<Animator>("Steam", z.transform);
				// The thermometer placeholder sits on the tools canvas at (500, 100) from the
				// centre and has the prefab's 80 by 240 size.
				z.prefabPlaceholder = UiBox<RectTransform>("ThermometerPlace", canvas.transform, new Vector2(500, 100), new Vector2(80, 240));
				z.prefabThermomether = EngineHost.MakePrefab("BathThermometer", go =>
				{
					var rt = go.AddComponent<RectTransform>();
					var bar = go.AddComponent<ProgressBarController>();
					bar.contentRect = rt;
					// The fill is 60 by 220 inside the 80 by 240 content, which leaves a 10 px
					// border on every side.
					bar.contentRect.sizeDelta = new Vector2(80, 240);
					bar.fillRect = Make<RectTransform>("Fill", go.transform, r => r.sizeDelta = new Vector2(60, 220));
					go.AddComponent<Animator>();
					go.AddComponent<KindergartenBathThermometherPrefab>();
				});
			});
			// Water and salts share the same centre and the same 3 by 2 box. Each accepts a
			// different type, the thermometer or the salt, so a drop only acts on one of them.
			water.transform.position = new Vector3(0, 0.5f, 0);
			bathZones.Add(KinderBox(water.gameObject, Vector2.zero, new Vector2(3f, 2f), false));
			var salts = Make<KindergartenActionZoneAromaticsSalt>("BathSalts", null, z => { z.controller = bath; z.allowedActionObjects = new[] { ActionObjectType.AROMATICSALT }; });
			salts.transform.position = new Vector3(0, 0.5f, 0);
			bathZones.Add(KinderBox(salts.gameObject, Vector2.zero, new Vector2(3f, 2f), false));
			var saltBubbles = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				// The four salt bubbles sit at local x = i - 1.5, that is -1.5, -0.5, 0.5 and 1.5,
				// at y 1.2 above the water.
				var bubble = Make<KindergartenBubblesAromatic>("SaltBubble" + i, salts.transform, s => s.transform.localPosition = new Vector3(i - 1.5f, 1.2f, 0));
				// The animators go to the salts zone; the same objects go to the Room state as its
				// bubbles.
				salts.bubbles.Add(bubble.gameObject.AddComponent<Animator>());
				saltBubbles.Add(bubble.gameObject);
			}

			// Room: the changer that opens both diapers
			var changer = Make<KindergartenDiapperActionZone>("Changer", null, z =>
			{
				// The changer has to be made after the baby loop, because it reads the diapers,
				// potties and touch boxes the loop filled (index 0 boy, 1 girl).
				z.boyDiapper = diapers[0]; z.girlDiapper = diapers[1];
				z.boyToiletSprite = toilets[0]; z.girlToiletSprite = toilets[1];
				z.colliderAnimBoy = room.colliderAnimBoy; z.colliderAnimGirl = room.colliderAnimGirl;
				z.dropId = "Drop_Diapper";
				// The changer only takes a diaper once it is released over it.
				z.releaseRequired = true;
				z.allowedActionObjects = new[] { ActionObjectType.DIAPPER };
			});
			changer.transform.position = new Vector3(0, 0.5f, 0);
			roomZones.Add(KinderBox(changer.gameObject, Vector2.zero, new Vector2(3f, 2f), false));
			room.diapperZone = changer;

			// Kitchen: the table the bottle and the plates are put on, and what each puts before the babies
			var table = Make<KindergartenTableZone>("Table", null, t =>
			{
				// The table knows both mouths and drop ids for the bottle, fruit and porridge, and
				// it takes a dropped item only on release.
				t.bocaBoy = mouths[0]; t.bocaGirl = mouths[1];
				t.feedingBottleDropId = "Drop_FeedingBottle"; t.fruitDropId = "Drop_Fruit"; t.porridgeDropId = "Drop_Porridge";
				t.releaseRequired = true;
				t.allowedActionObjects = new[] { ActionObjectType.FEEDINGBOTTLE, ActionObjectType.FRUITPLATE, ActionObjectType.PORRIDGEPLATE };
			});
			// The table is a 3 by 1.2 box centred at y 0.2, in the kitchen's zone list.
			table.transform.position = new Vector3(0, 0.2f, 0);
			kitchenZones.Add(KinderBox(table.gameObject, Vector2.zero, new Vector2(3f, 1.2f), false));
			kitchen.tableZone = table;
			// There are six per-baby prefabs. The bottles carry the teat types and the plates
			// carry the fork (fruit) or spoon (porridge) tip types that the mouths accept.
			kitchen.feedingBottleBoyPrefab = KinderBottle("FeedingBottleBoy", ActionObjectType.FEEDINGBOTTLEBOY);
			kitchen.feedingBottleGirlPrefab = KinderBottle("FeedingBottleGirl", ActionObjectType.FEEDINGBOTTLEGIRL);
			kitchen.fruitPlateBoyPrefab = KinderPlate("FruitPlateBoy", ActionObjectType.FORKBOY, true);
			kitchen.fruitPlateGirlPrefab = KinderPlate("FruitPlateGirl", ActionObjectType.FORKGIRL, true);
			kitchen.porridgePlateBoyPrefab = KinderPlate("PorridgePlateBoy", ActionObjectType.SPOONBOY, false);
			kitchen.porridgePlateGirlPrefab = KinderPlate("PorridgePlateGirl", ActionObjectType.SPOONGIRL, false);

			// The states: Init → Bathroom → Room → Kitchen → Finish
			var init = (KindergartenInitState)scene.initialState;
			// The Bathroom state turns the same bathZones list on at its start and off at its end.
			var bathState = Make<KindertgardenBathroomState>("BathroomState", scene.transform, s => { s.scrollId = "Bathroom"; s.activateZonesOnInit = bathZones; s.deactivateZonesOnFinish = bathZones; });
			var roomState = Make<KindergartenRoomState>("RoomState", scene.transform, s =>
			{
				s.scrollId = "Room";
				s.activateZonesOnInit = roomZones;
				// This is a copy, so adding the hair zones to the off list does not also add them
				// to roomZones, which is the Room state's on list.
				s.deactivateZonesOnFinish = new List<BoxCollider2D>(roomZones);
				s.deactivateZonesOnFinish.AddRange(hairZones);
				s.boyDiapperSprite = diaperSprites[0]; s.girlDiapperSprite = diaperSprites[1];
				s.towelSprite = BlankSprite("Towel");
				s.boyMessyHair = room.boyHairController; s.girlMessyHair = room.girlHairController;
				s.bubbles = saltBubbles;
			});
			var kitchenState = Make<KidergartenKitchenState>("KitchenState", scene.transform, s => { s.scrollId = "Kitchen"; s.activateZonesOnInit = kitchenZones; s.deactivateZonesOnFinish = kitchenZones; });
			var finish = Make<KindergartenFinishState>("FinishState", scene.transform, s =>
			{
				s.boy = babyAnims[0]; s.girl = babyAnims[1];
				// The confetti is made stopped and left for the Finish state to play.
				s.particles = Make<ParticlesController>("Confetti", s.transform, p => { p.playOnStart = false; p.gameObject.AddComponent<ParticleSystem>(); });
			});
			// These links set the order in which the states run.
			init.nextState = bathState;
			bathState.nextState = roomState;
			roomState.nextState = kitchenState;
			kitchenState.nextState = finish;
			// The hints come last, because they add triggers to the kitchen prefabs made above.
			MakeKindergartenHelp(scene, scroll.transform, water, kitchen, mouths);
		}

		static PlayAudioGroupSequence KinderSequence(string name, Transform parent)
		{
			// Each sequence holds one clip named after the part and loops it. Its object is named
			// with a "Sequence" suffix under the given parent.
			return Make<PlayAudioGroupSequence>(name + "Sequence", parent, s => { s.clips = new[] { Clip(name, 2f) }; s.loop = true; });
		}

		// A trigger box on a zone, off until its state turns it on (or on)
		static BoxCollider2D KinderBox(GameObject go, Vector2 offset, Vector2 size, bool on)
		{
			var box = go.AddComponent<BoxCollider2D>();
			box.offset = offset;
			box.size = size;
			// Every zone box starts as a trigger, and only the on flag enables it at once. A
			// caller that needs a solid collider, like the babies' touch, clears isTrigger
			// afterwards.
			box.isTrigger = true;
			box.enabled = on;
			return box;
		}

		static KidergartenActionZoneCombHair KinderHairZone(string name, Transform baby, Vector3 at, Vector2 size, KidergartenActionZoneCombHair.babyType type, KindergartenMessyHairController messy, List<BoxCollider2D> all)
		{
			// The hair zone accepts only the comb. Its sprite renderer starts disabled, so the
			// tuft is not drawn at first.
			var zone = Make<KidergartenActionZoneCombHair>(name, baby, z => { z.type = type; z.controller = messy; z.isShow = true; z.allowedActionObjects = new[] { ActionObjectType.COMB }; });
			zone.transform.localPosition = at;
			zone.gameObject.AddComponent<Animator>();
			zone.gameObject.AddComponent<SpriteRenderer>().enabled = false;
			all.Add(KinderBox(zone.gameObject, Vector2.zero, size, false));
			return zone;
		}

		// A scroll group: per tool a scroll item that, dragged up, sends a tool of its type
		static PrefabGroupConfig KinderGroup(string id, params ActionObjectType[] types)
		{
			var group = new PrefabGroupConfig { id = id, prefabList = new List<GameObject>() };
			foreach (var type in types)
			{
				// For each tool type, two prefabs are made: the dragged tool, a 100 px image with
				// a collider and a Rigidbody2D, named from the type's enum name plus "Tool", and
				// the scroll item that makes it.
				var tool = EngineHost.MakePrefab(type + "Tool", go =>
				{
					go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
					go.AddComponent<KindergartenActionObjectTool>().type = type;
					go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
					go.AddComponent<Rigidbody2D>();
					go.AddComponent<Animator>();
				});
				group.prefabList.Add(EngineHost.MakePrefab(type + "Item", go =>
				{
					go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
					var source = go.AddComponent<KindergartenActionObjectToolInstantiate>();
					source.type = type;
					source.direction = Direction2D.UP;
					source.directionOffset = 45;
					// The item keeps the tool prefab it instantiates. Direction UP and offset 45
					// are the item's drag settings.
					source.prefab = tool;
					go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
					go.AddComponent<SendEvent2ScrollRect>();
					// Only some item types get a lock; the others are left free.
					MakeKindergartenItemLock(go, type);
				}));
			}
			return group;
		}

		// A baby's bottle: dragged by its body to the mouth, where its teat drinks the milk; the milk's end finishes it
		static GameObject KinderBottle(string name, ActionObjectType teatType)
		{
			return EngineHost.MakePrefab(name, go =>
			{
				// The bottle's drag and drop ids are built from the prefab name, for example
				// "Drag_FeedingBottleBoy".
				var father = go.AddComponent<KindergartenActionObjectFeedeingBottleFather>();
				father.dragId = "Drag_" + name;
				father.dropId = "Drop_" + name;
				go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.4f);
				go.AddComponent<Rigidbody2D>();
				var fatherAnim = go.AddComponent<Animator>();
				// The teat sits 0.8 above the bottle's centre with a 0.4 trigger box. Its type is
				// the one the matching mouth accepts.
				var teat = Make<KindergartenFeedingBottleActionObject>("Teat", go.transform, t => { t.type = teatType; t.fatherAnim = fatherAnim; t.transform.localPosition = new Vector3(0, 0.8f, 0); });
				var box = teat.gameObject.AddComponent<BoxCollider2D>();
				box.size = new Vector2(0.4f, 0.4f);
				box.isTrigger = true;
				teat.milkAnim = Make<Animator>("Milk", go.transform);
				// When the milk's Drink state ends, the teat's OnAnimationFinish is called.
				teat.milkAnim.AddStateEndEvent("Drink", "OnAnimationFinish");
				// The milk trigger points back at the teat it belongs to.
				teat.milkAnim.gameObject.AddComponent<KindergartenMilkTrigger>().father = teat;
				father.ao = teat;
			});
		}

		// A baby's plate of fruit (fork) or porridge (spoon): the plate takes the food onto the tool's tip, the mouth eats it
		static GameObject KinderPlate(string name, ActionObjectType tipType, bool fruit)
		{
			return EngineHost.MakePrefab(name, go =>
			{
				var plate = Make<KindergartenPlateActionZone>("Plate", go.transform, p => { p.allowedActionObjects = new[] { tipType }; p.gameObject.AddComponent<Animator>(); });
				// The plate's box is enabled as soon as the prefab is made, so it is live when the
				// kitchen puts it out.
				KinderBox(plate.gameObject, Vector2.zero, new Vector2(1.4f, 0.8f), true);
				// A fruit plate holds four fruit sprites; a porridge plate has one porridge
				// animator instead.
				if (fruit) for (int i = 0; i < 4; i++) plate.fruit.Add(Make<SpriteRenderer>("Fruit" + i, plate.transform));
				else plate.porridgeAnim = Make<Animator>("Porridge", plate.transform);
				// The fork or spoon starts 1.2 below the plate. Its drag and drop ids come from
				// the prefab name, for example "Drop_FruitPlateGirl".
				var tool = Make<KindergartenActionObjectCollision>(fruit ? "Fork" : "Spoon", go.transform, t => { t.dragId = "Drag_" + name; t.dropId = "Drop_" + name; t.transform.localPosition = new Vector3(0, -1.2f, 0); });
				tool.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1f);
				tool.gameObject.AddComponent<Rigidbody2D>();
				Make<KindergartenActionObjectEatTool>("Tip", tool.transform, e =>
				{
					e.type = tipType;
					e.father = tool;
					e.plate = plate.gameObject;
					e.food = Make<SpriteRenderer>("Food", e.transform, f => f.enabled = false);
					// The tip is 0.5 above the tool's centre. Its food sprite stays hidden until
					// food is taken from the plate.
					e.transform.localPosition = new Vector3(0, 0.5f, 0);
					e.gameObject.AddComponent<Animator>();
					var box = e.gameObject.AddComponent<BoxCollider2D>();
					box.size = new Vector2(0.3f, 0.3f);
					box.isTrigger = true;
				});
			});
		}

		// Kindergarten's hints: in each room a hand from the scroll to the middle (the scene's states name their group); the bath
		// water until something is put in it; the babies' mouths while a bottle, fork or spoon is on the table, until it is first
		// dragged.
		static void MakeKindergartenHelp(KindergartenScene scene, Transform scroll, ActionZone water, KindergartenKitchenController kitchen, KindergartenBabyMouthActionZone[] mouths)
		{
			var help = MakeHelpManager(scene, HelpTimes("Scroll", 4, 3, 6), HelpTimes("Water", 2, 3, 4));
			HelpMove(help, "HelpScroll", "Scroll", scroll.position, water.transform.position);
			HelpGroupPerState<KindergartenFinishState>(scene, "Scroll");
			HelpHand(help, "HelpWater", "Water", water.transform.position);
			// The water's hint group is tied to a trigger on the water zone itself.
			water.gameObject.AddComponent<OnNoTouchedZoneHelpTrigger>().groupId = "Water";
			foreach (var mouth in mouths) HelpHand(help, "Help" + mouth.name, "Feed", mouth.transform.position);
			// Each food prefab gets a Feed trigger on the first ActionObjectCollision found on it
			// or its children.
			foreach (var food in new[] { kitchen.feedingBottleBoyPrefab, kitchen.feedingBottleGirlPrefab, kitchen.fruitPlateBoyPrefab, kitchen.fruitPlateGirlPrefab, kitchen.porridgePlateBoyPrefab, kitchen.porridgePlateGirlPrefab })
				food.GetComponentInChildren<ActionObjectCollision>().gameObject.AddComponent<OnVisibleAndNotFirstDragHelpTrigger>().groupId = "Feed";
		}

		// The kitchen's fruit and porridge plates are the scene's product (what group A's scene lock, at the first food done, holds
		// back); the bath and room tools and the bottle stay free.
		static void MakeKindergartenItemLock(GameObject item, ActionObjectType type)
		{
			// Only the fruit and porridge plate items get a lock under the scene's purchase ids;
			// every other tool type returns without one.
			if (type == ActionObjectType.FRUITPLATE || type == ActionObjectType.PORRIDGEPLATE)
				MakeItemLock(item, new Vector2(100, 100), type + "Item", PurchaseDefs.SCENE_KINDERGARTEN, PurchasePopupDefs.SCENE_KINDERGARTEN);
		}
	}
}
