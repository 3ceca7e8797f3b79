/*
 * Builds the BabyShop scene entirely in code. It creates the app scene, the layered music, and the
 * bottom scroll filled from eight prefab groups of three items each. It then chains the step
 * states from the scene's initial state and places the tools, the drop zones on the body and gift
 * box, the card machine and the photo session. Objects are cross-wired by direct field assignment,
 * so each zone, tool and state must exist before the line that links it. The Shop helpers below
 * build the repeated parts, and the hints are wired last, once every target exists.
 */
using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// BabyShop in world units (72 pixels a unit, origin at the screen centre): the baby's body (0, 0.5) under the gift box, sleeves
		// at (+-2.5, 1.5), buttons (+-0.7, 0.5), pocket (0.8, -0.8), sticker (-0.8, -0.8), tape (0, 2.2), gift paper swipes (+-1.5, -2.5);
		// tools at the right: roller (4, 2.5), needle (5.6, 2.5), riveter (4, 1), iron (5.6, 1), sponge (4, -0.5), card (5.6, -0.5); the card
		// machine at the left: keys 1-8 in two columns x = -7, -6 and rows y = 2, 1, 0, -1, card slot (-6.5, -2). The scroll of each step
		// (three items at x = -120, 0, 120 px) lies at the bottom (y = -290 px); its items are dragged up.
		static void MakeBabyShop()
		{
			// The generic arguments choose the scene and initial-state types; the initial state is
			// later cast to BabyShopStateBase to start the state chain.
			var scene = MakeAppScene<BabyShopScene, BabyShopInitState>(ScenesDefinitions.SCENE_BABYSHOP, PurchaseDefs.SCENE_BABYSHOP, PurchasePopupDefs.SCENE_BABYSHOP);
			MakeActivityFrame(scene);
			var cam = scene.sceneCamera;
			// Physics2DRaycaster lets the EventSystem hit the 2D colliders of tools, zones and
			// machine keys seen by the scene camera.
			cam.gameObject.AddComponent<Physics2DRaycaster>();

			// Audio: the layered music (a layer more at some steps) and the loops of the tools at work.
			var audio = scene.audioConfig = Make<AudioManagerPerScene>("Audio", scene.transform);
			// Enumerable.Range(1, 6) yields 1 to 6, so the layers are the clips BabyShop_Layer1
			// through BabyShop_Layer6.
			Make<AudioGroupLayered>("LayeredMusic", audio.transform, g => g.layers = Enumerable.Range(1, 6).Select(i => Clip("BabyShop_Layer" + i, 30f)).ToArray());
			// One id names the object, the audio id and its single looping clip; this is used for
			// the PaintRoller, Iron and Sponge loops.
			PlayAudioGroupSequence Loop(string id) { return Make<PlayAudioGroupSequence>(id, audio.transform, s => { s.audioId = id; s.loop = true; s.clips = new[] { Clip(id, 1f) }; }); }

			// The scroll: a camera canvas, the scroll view (its animator hides and shows it) and the controller that fills it.
			var canvas = Make<Canvas>("ScrollCanvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; c.planeDistance = 10; });
			// Without a GraphicRaycaster the scroll's UI items would receive no pointer or drag
			// events.
			canvas.gameObject.AddComponent<GraphicRaycaster>();
			var view = UiBox<Image>("Scroll", canvas.transform, new Vector2(0, -290), new Vector2(1100, 120));
			// The 380 px width equals three 100 px items plus four gaps of the 20 px padding set
			// below.
			var content = UiBox<RectTransform>("Content", view.transform, Vector2.zero, new Vector2(380, 120));
			var rect = view.gameObject.AddComponent<ScrollRect>();
			rect.content = content;
			rect.vertical = false;
			// Vertical scrolling and inertia are off, so the scroll moves only sideways and stops
			// as soon as it is released.
			rect.inertia = false;
			var scroll = view.gameObject.AddComponent<InfiniteScrollBase>();
			scroll.content = content;
			scroll.padding = 20;
			// A single Animator serves as both Scroll and scrollContent; the card state later gets
			// it too, as fullScroll.
			scene.Scroll = scene.scrollContent = view.gameObject.AddComponent<Animator>();
			foreach (var s in new[] { "Out", "EntryUp", "EntryDemo" }) scene.scrollContent.SetStateLength(s, 0.3f);
			// The drag placeholder sits on the scroll canvas, in the same UI space as the items
			// dragged out of the scroll.
			scene.ScrollManager = Make<BabyShopActionObjectController>("ScrollManager", scene.transform, m => { m.scroll = scroll; m.dragPlaceholder = Make<RectTransform>("DragPlaceholder", canvas.transform); });
			var groups = new List<PrefabGroupConfig>();
			// The config holds a reference to the groups list, so the groups added on the
			// following lines are visible through it.
			scene.setupScene = Make<SceneSetup>("SceneSetup", scene.transform, s => { s.scroll = scene.ScrollManager; s.prefabGroupConfig = new PrefabGroupConfigList { prefabGroupConfigList = groups }; });
			// Each group holds three prefabs named id plus 1 to 3; for example "Pocket" gives
			// Pocket1, Pocket2 and Pocket3, all carrying data of type D.
			void Group<D>(string id, ActionObjectType type) where D : DataMaterial { groups.Add(new PrefabGroupConfig { id = id, prefabList = Enumerable.Range(1, 3).Select(i => ShopItem<D>(id + i, type)).ToList() }); }
			Group<DataMaterial>("BaseColor", ActionObjectType.BODYCOLOR);
			// Sleeve is the only group whose dragged clones carry DataSleeves instead of plain
			// DataMaterial.
			Group<DataSleeves>("Sleeve", ActionObjectType.SLEEVE);
			Group<DataMaterial>("Button", ActionObjectType.BUTTON);
			Group<DataMaterial>("Pocket", ActionObjectType.POCKET);
			Group<DataMaterial>("Sticker", ActionObjectType.STICKER);
			Group<DataMaterial>("AdhesiveTap", ActionObjectType.ADHESIVETAP);
			Group<DataMaterial>("GiftPaper", ActionObjectType.GIFTPAPER);
			Group<DataMaterial>("Ribbon", ActionObjectType.RIBBON);

			// The states, each naming its scroll group and voice.
			T State<T>(BabyShopStateBase before, string id) where T : BabyShopStateBase
			{
				// For id "Button" this creates ButtonState, with scrollId "Button" and voice
				// "Button_Voice".
				var state = Make<T>(id + "State", scene.transform, s => { s.scrollId = id; s.IdVoice = id + "_Voice"; });
				// Setting the previous state's nextState builds a linear chain: initial,
				// BaseColor, Sleeve, Button, Pocket, Sticker, AdhesiveTap, GiftPaper, Ribbon,
				// CreditCard, Finish.
				before.nextState = state;
				return state;
			}
			// The explicit cast throws if the scene's initial state is not a BabyShopStateBase.
			var baseColor = State<BabyShopBaseColorState>((BabyShopStateBase)scene.initialState, "BaseColor");
			var sleeve = State<BabyShopSleeveState>(baseColor, "Sleeve");
			var button = State<BabyShopButtonState>(sleeve, "Button");
			var pocket = State<BabyShopPocketState>(button, "Pocket");
			var sticker = State<BabyShopStickerState>(pocket, "Sticker");
			var tape = State<BabyShopAdhesiveTapState>(sticker, "AdhesiveTap");
			var gift = State<BabyShopGiftPaperState>(tape, "GiftPaper");
			var ribbon = State<BabyShopRibbonState>(gift, "Ribbon");
			var card = State<BabyShopCreditCardState>(ribbon, "CreditCard");
			var finish = State<BabyShopFinishState>(card, "Finish");
			// Only the tape state is given a direct reference to the scroll manager.
			tape.scrollBabyShop = scene.ScrollManager;
			// Every zone goes into StateZones and has its collider disabled on finish. Only the
			// first `activated` zones get their colliders enabled on init; the rest stay as
			// ShopZone left them.
			void Zones(BabyShopStateBase state, ActionZone[] zones, int activated)
			{
				state.StateZones.AddRange(zones);
				state.activateZonesOnInit.AddRange(zones.Take(activated).Select(z => z.GetComponent<BoxCollider2D>()));
				state.deactivateZonesOnFinish.AddRange(zones.Select(z => z.GetComponent<BoxCollider2D>()));
			}

			// The tools, in front of the body.
			var roller = ShopTool<BabyShopActionObjectPaintRoller>("PaintRoller", 4, 2.5f, ActionObjectType.PAINTROLLER);
			// This child Animator is separate from the tool's own Animator, which ShopTool adds
			// and which is read back through GetComponent.
			roller.animObject = Make<Animator>("Roll", roller.transform);
			roller.pointPainter = ShopBox(Make<PointPainter>("Point", roller.transform), 0.3f);
			var needle = ShopTool<BabyShopActionObjectNeedle>("Needle", 5.6f, 2.5f, ActionObjectType.NEEDLE);
			needle.needleAnim = Make<Animator>("NeedleAnim", needle.transform);
			var riveter = ShopTool<BabyShopActionObjectRiveter>("Riveter", 4, 1, ActionObjectType.RIVETER);
			riveter.riveterAnim = Make<Animator>("RiveterAnim", riveter.transform);
			var iron = ShopTool<BabyShopActionObjectTool>("Iron", 5.6f, 1, ActionObjectType.IRON);
			iron.toolAnim = Make<Animator>("IronAnim", iron.transform);
			// The iron's eraser painter is not stored in any field; it exists only as a child with
			// a disabled 0.3-unit trigger.
			ShopBox(Make<PointPainter>("Eraser", iron.transform, p => p.type = PointPainterType.ERASER), 0.3f);
			var sponge = ShopTool<BabyShopActionObjectSponge>("Sponge", 4, -0.5f, ActionObjectType.SPONGE);
			sponge.toolAnim = Make<Animator>("SpongeAnim", sponge.transform);
			ShopParticles(sponge);
			var creditCard = ShopTool<BabyShopActionObjectCreditCard>("CreditCard", 5.6f, -0.5f, ActionObjectType.CREDITCARD);

			// Base colour: a colour dropped on the body brings the roller, which paints the body (16 px, 4 units) until it is done.
			var father = Make<Animator>("BoxFather");
			// The body zone's collider is on from the start and needs a release, so a colour is
			// applied by dropping it.
			var body = ShopZone<BabyShopActionZoneBody>("Body", father.transform, 0, 0.5f, 4, ActionObjectType.BODYCOLOR, true);
			body.gameObject.AddComponent<SpriteRenderer>();
			// The roller zone starts with its collider off and reacts on contact rather than
			// release, so painting happens while the roller is dragged over it.
			var colored = ShopZone<BabyShopActionZonePaintRoller>("ColoredBody", father.transform, 0, 0.5f, 4, ActionObjectType.PAINTROLLER, false, false);
			colored.paintRollerAudio = Loop("PaintRoller");
			var paint = Make<TexturePainter>("Paint", colored.transform, p =>
			{
				p.transform.localScale = new Vector3(0.25f, 0.25f, 1);
				// In PAINT mode the body counts as done once 90% is painted; compare the pocket
				// mask's ERASE mode with a 0.2 ratio.
				p.paintingCheckMode = PaintingCkeckMode.PAINT;
				p.totalPaintingCompletedRatio = 0.9f;
				p.timeToCheckCompletedPainting = 0;
				p.cleanOnStart = true;
				p.GetComponent<SpriteRenderer>().sprite = ShopSprite("BodyShape", 16);
			});
			// The 16×16 trigger sits under the 0.25 local scale, so it covers 4×4 world units, the
			// same area as the body zone.
			ShopBox(paint, 16);
			var blur = Make<PointPainter>("BlurPainter", colored.transform);
			ShopBox(blur, 0.5f, false);
			// A Rigidbody2D is added because Unity reports 2D trigger contacts only when one of
			// the two colliders has a rigidbody.
			blur.gameObject.AddComponent<Rigidbody2D>();
			// The body and the roller share the same TexturePainter.
			body.colorizedBody = roller.colorizedTShirt = paint;
			// GetComponent returns the Animator that ShopTool put on the roller itself, not the
			// "Roll" child Animator.
			body.painterRoller = roller.GetComponent<Animator>();
			body.paintRollerObject = roller.GetComponent<SpriteRenderer>();
			body.pointPainterBlur = blur;
			body.blurBrush = ShopSprite("BlurBrush", 4).texture;
			body.normalBrush = ShopSprite("Brush", 32).texture;
			// One Animator on the coloured body is shared by the body zone and the base-colour
			// state.
			body.coloredBody = baseColor.babyBodyColored = colored.gameObject.AddComponent<Animator>();
			body.scene = scene;
			body.painterRollerTool = roller;
			// This body Animator is reused by the gift state as gift.body.
			baseColor.babyBody = body.gameObject.AddComponent<Animator>();
			// With zero activated zones, init enables nothing; the body collider is already on,
			// and finish turns it off.
			Zones(baseColor, new ActionZone[] { body }, 0);
			// The roller zone is not in StateZones, but its collider is still turned off when the
			// step finishes.
			baseColor.deactivateZonesOnFinish.Add(colored.GetComponent<BoxCollider2D>());

			// Sleeves: both dropped bring the needle; the needle held on a sleeve sews it (its "SewUp" ends in finishSleeveNeedleZone).
			BabyShopActionZoneSleeve Sleeve(string side, float x)
			{
				var zone = ShopZone<BabyShopActionZoneSleeve>("Sleeve" + side, father.transform, x, 1.5f, 1.5f, ActionObjectType.SLEEVE, false);
				zone.scene = scene;
				zone.needle = needle.GetComponent<Animator>();
				zone.gameObject.AddComponent<Animator>().AddStateEndEvent("SewUp", "finishSleeveNeedleZone");
				ShopParticles(zone);
				zone.sleeve = Make<SpriteRenderer>("Sleeve", zone.transform).gameObject;
				sleeve.sleevePlaceHolder.Add(Make<SpriteRenderer>("PlaceHolder", zone.transform, r => r.enabled = false));
				// The sew zone is parented to the father rather than the sleeve. It sits at the
				// same x with a 1-unit trigger that starts off and reacts on contact with the
				// needle.
				var sew = ShopZone<BabyShopActionZoneSleeveSew>("Sew" + side, father.transform, x, 1.5f, 1, ActionObjectType.NEEDLE, false, false);
				// The sew zone drives the sleeve zone's Animator, whose SewUp end event is
				// registered just above.
				sew.sleeveAnim = zone.GetComponent<Animator>();
				// The sleeve keeps its sew collider; the ActionZone read back from it below is
				// found on that same object.
				zone.needleZoneCollider = sew.GetComponent<BoxCollider2D>();
				return zone;
			}
			BabyShopActionZoneSleeve sleeveL = Sleeve("L", -2.5f), sleeveR = Sleeve("R", 2.5f);
			// Each sleeve references the other sleeve.
			sleeveL.otherSleeve = sleeveR;
			sleeveR.otherSleeve = sleeveL;
			ActionZone sewL = sleeveL.needleZoneCollider.GetComponent<ActionZone>(), sewR = sleeveR.needleZoneCollider.GetComponent<ActionZone>();
			needle.zones = new List<ActionZone> { sewL, sewR };
			// Four zones with two activated: the two sleeve drop zones turn on at init, while the
			// sew zones stay off until something else enables them.
			Zones(sleeve, new ActionZone[] { sleeveL, sleeveR, sewL, sewR }, 2);

			// Buttons: both dropped bring the riveter; the riveter held on a button rivets it (its "SewUp" ends in finishButtonZone).
			BabyShopActionZoneButton ButtonZone(string side, float x)
			{
				var zone = ShopZone<BabyShopActionZoneButton>("Button" + side, father.transform, x, 0.5f, 0.8f, ActionObjectType.BUTTON, false);
				zone.scene = scene;
				zone.riveter = riveter.GetComponent<Animator>();
				zone.buttonsAnim = zone.gameObject.AddComponent<Animator>();
				ShopParticles(zone);
				zone.buttons.Add(Make<SpriteRenderer>("Button", zone.transform));
				zone.spritesToActivate.Add(Make<SpriteRenderer>("Thread", zone.transform, r => r.enabled = false));
				// The rivet trigger (0.6 units) is smaller than the button zone (0.8) and starts
				// off.
				var rivet = ShopZone<BabyShopActionZoneButtonRiveter>("Rivet" + side, father.transform, x, 0.5f, 0.6f, ActionObjectType.RIVETER, false, false);
				rivet.buttonAnim = rivet.gameObject.AddComponent<Animator>();
				rivet.buttonAnim.AddStateEndEvent("SewUp", "finishButtonZone");
				// The trigger component on the rivet object keeps a link back to its own button
				// zone.
				rivet.gameObject.AddComponent<BabyShopButtonsTrigger>().buttonZone = zone;
				zone.riveterBox = rivet.GetComponent<BoxCollider2D>();
				return zone;
			}
			BabyShopActionZoneButton buttonL = ButtonZone("L", -0.7f), buttonR = ButtonZone("R", 0.7f);
			buttonL.otherButtons.Add(buttonR);
			buttonR.otherButtons.Add(buttonL);
			// The riveter's target zones are read from each button's riveterBox collider, one for
			// each side.
			riveter.zones = new List<ActionZone> { buttonL.riveterBox.GetComponent<ActionZone>(), buttonR.riveterBox.GetComponent<ActionZone>() };
			button.spritesToActivate.Add(Make<SpriteRenderer>("ButtonLine", father.transform, r => r.enabled = false));
			// Index 0 and 1 of riveter.zones are the left and right rivet zones built just above.
			Zones(button, new ActionZone[] { buttonL, buttonR, riveter.zones[0], riveter.zones[1] }, 2);

			// Pocket: a pocket dropped brings the iron and fills its crease mask (16 px, 1 unit); ironing erases the mask.
			var pocketZone = ShopZone<BabyShopActionZonePocket>("Pocket", father.transform, 0.8f, -0.8f, 0.8f, ActionObjectType.POCKET, false);
			pocketZone.gameObject.AddComponent<SpriteRenderer>();
			pocketZone.gameObject.AddComponent<Animator>();
			ShopParticles(pocketZone);
			pocketZone.iron = iron.GetComponent<Animator>();
			var crease = ShopZone<BabyShopActionZoneIron>("PocketMask", father.transform, 0.8f, -0.8f, 16, ActionObjectType.IRON, false, false);
			// ShopZone gave the mask a 16-unit trigger, so the 1/16 scale brings both the trigger
			// and the 16 px crease down to one world unit.
			crease.transform.localScale = new Vector3(1 / 16f, 1 / 16f, 1);
			crease.mask = crease.gameObject.AddComponent<TexturePainter>();
			crease.mask.paintingCheckMode = PaintingCkeckMode.ERASE;
			// In ERASE mode, rubbing is checked against a 0.2 ratio instead of the 0.9 used for
			// the body paint.
			crease.mask.totalPaintingCompletedRatio = 0.2f;
			crease.mask.timeToCheckCompletedPainting = 0;
			crease.mask.cleanOnStart = true;
			crease.GetComponent<SpriteRenderer>().sprite = ShopSprite("PocketCrease", 16);
			crease.gameObject.AddComponent<Animator>();
			ShopParticles(crease);
			crease.scene = scene;
			crease.sequence = Loop("Iron");
			pocketZone.pocketMask = crease.gameObject;
			iron.zone = crease;
			pocket.pocketPlaceHolder = Make<SpriteRenderer>("PocketPlaceHolder", pocketZone.transform, r => r.enabled = false);
			// Only the pocket drop zone turns on at init; the crease mask's collider starts off.
			Zones(pocket, new ActionZone[] { pocketZone, crease }, 1);

			// Sticker: a sticker dropped brings the sponge and its dirt mask; three timed wipes clean it.
			var stickerZone = ShopZone<BabyShopActionZoneSticker>("Sticker", father.transform, -0.8f, -0.8f, 0.8f, ActionObjectType.STICKER, false);
			stickerZone.gameObject.AddComponent<SpriteRenderer>();
			stickerZone.gameObject.AddComponent<Animator>();
			ShopParticles(stickerZone);
			// The dirt zone shares the sticker's position and 0.8-unit size, starts off, and
			// reacts to the sponge on contact.
			var dirt = ShopZone<BabyShopActionZoneTimedSponge>("StickerDirt", father.transform, -0.8f, -0.8f, 0.8f, ActionObjectType.SPONGE, false, false);
			// repeatTime is 0.3.
			dirt.repeatTime = 0.3f;
			dirt.scene = scene;
			dirt.sequence = Loop("Sponge");
			ShopParticles(dirt);
			// The sticker zone and the dirt zone share the same hidden renderer as their mask.
			dirt.mask = stickerZone.mask = Make<SpriteRenderer>("Dirt", dirt.transform, r => r.enabled = false);
			dirt.mask.gameObject.AddComponent<Animator>();
			dirt.mask1 = BlankSprite("Dirt1");
			dirt.mask2 = BlankSprite("Dirt2");
			// Three mask sprites, Dirt1 to Dirt3, are prepared for the dirt.
			dirt.mask3 = BlankSprite("Dirt3");
			stickerZone.spongeZone = dirt.GetComponent<BoxCollider2D>();
			stickerZone.sponge = sponge.GetComponent<Animator>();
			sponge.zone = dirt;
			sticker.sticker = Make<SpriteRenderer>("StickerPlaceHolder", stickerZone.transform, r => r.enabled = false);
			// Only the sticker drop zone turns on at init; the dirt zone waits.
			Zones(sticker, new ActionZone[] { stickerZone, dirt }, 1);

			// Adhesive tape: one tape dropped on its place.
			var tapeZone = ShopZone<BabyShopActionZoneAdhesive>("Tape", father.transform, 0, 2.2f, 0.8f, ActionObjectType.ADHESIVETAP, false);
			tapeZone.gameObject.AddComponent<Animator>();
			ShopParticles(tapeZone);
			tapeZone.scene = scene;
			tapeZone.sprite = Make<SpriteRenderer>("TapeSprite", tapeZone.transform);
			// The tape line starts hidden and is handed to the tape state's list.
			tape.spritesToActivate.Add(Make<SpriteRenderer>("TapeLine", tapeZone.transform, r => r.enabled = false));
			Zones(tape, new ActionZone[] { tapeZone }, 1);

			// Gift box over the body: gift paper or ribbon dropped on it wraps its sides, each side is then swiped across.
			var box = Make<Animator>("Box", father.transform);
			var decoration = box.gameObject.AddComponent<BabyShopBoxDecorationController>();
			// The box zone covers the same 4 units as the body, starts on and needs a release.
			var boxZone = ShopZone<BabyShopActionZoneBox>("BoxZone", box.transform, 0, 0.5f, 4, ActionObjectType.GIFTPAPER, true);
			// ShopZone set a single allowed type, so this replaces it with both gift paper and
			// ribbon.
			boxZone.allowedActionObjects = new[] { ActionObjectType.GIFTPAPER, ActionObjectType.RIBBON };
			ShopParticles(boxZone);
			boxZone.controllerZ = decoration;
			boxZone.audioDropGiftPaper = "GiftPaper_Drop";
			boxZone.audioDropRibbon = "Ribbon_Drop";
			boxZone.giftBow = Make<SpriteRenderer>("Bow", box.transform);
			ribbon.giftBow = boxZone.giftBow.gameObject.AddComponent<Animator>();
			// The loop runs twice, once for each side at x -1.5 and 1.5.
			foreach (float x in new[] { -1.5f, 1.5f })
			{
				var side = Make<SpriteRenderer>("Paper", box.transform, r => r.enabled = false);
				var band = Make<SpriteRenderer>("Ribbon", box.transform, r => r.enabled = false);
				boxZone.giftPaperSides.Add(side.gameObject);
				boxZone.ribbonSides.Add(band.gameObject);
				var swipe = Make<BabyShopActionZoneSwipe>("Swipe", box.transform, s =>
				{
					// A z of -2 puts the swipe areas in front of the tools (-1) and the body (0).
					s.transform.localPosition = new Vector3(x, -2.5f, -2);
					s.direction = Direction2D.HORIZONTAL;
					s.scene = scene;
					s.boxController = decoration;
					s.giftPaper = side.gameObject.AddComponent<Animator>();
					s.ribbon = band.gameObject.AddComponent<Animator>();
				});
				// This 2.5×1 collider is added directly, not through ShopBox, so it is not a
				// trigger; it starts disabled.
				var area = swipe.gameObject.AddComponent<BoxCollider2D>();
				area.size = new Vector2(2.5f, 1);
				area.enabled = false;
				boxZone.zonesSides.Add(swipe.gameObject);
				// The gift state's zones are only the two swipes; it has no activateZonesOnInit
				// entries.
				gift.StateZones.Add(swipe);
				ribbon.restartZones.Add(swipe);
			}
			gift.body = baseColor.babyBody;
			gift.box = box;
			gift.deactivateZonesOnFinish.AddRange(gift.StateZones.Select(z => z.GetComponent<BoxCollider2D>()));
			// The ribbon step reuses the same swipe zones and colliders, and also turns off the
			// box zone's collider when it finishes.
			ribbon.StateZones.AddRange(gift.StateZones);
			ribbon.deactivateZonesOnFinish.AddRange(gift.deactivateZonesOnFinish);
			ribbon.deactivateZonesOnFinish.Add(boxZone.GetComponent<BoxCollider2D>());

			// The card machine: the card dropped in its slot starts the code; the keys typed in order swipe the card.
			var machine = Make<BabyShopCreditCardController>("CardMachine", null, m =>
			{
				m.transform.position = new Vector3(-6.5f, 0.5f, 0);
				m._scene = scene;
				m.star = BlankSprite("Star");
				m.audioCorrect = "Number_Correct";
				m.audioWrong = "Number_Wrong";
			});
			var machineAnim = machine.gameObject.AddComponent<Animator>();
			// The card particles live on a child of the machine, not on the machine itself.
			machine.particlesCard = ShopParticles(Make<Transform>("CardParticles", machine.transform));
			for (int i = 1; i <= 8; i++)
			{
				// The loop variable is copied so that each key's lambda keeps its own number
				// instead of sharing i.
				int n = i;
				var key = Make<BabyShopCreditCardMachineNumbers>("Number" + n, machine.transform, k =>
				{
					// The integer division (n - 1) / 2 picks the row. For n = 4: x = 3 % 2 - 0.5 =
					// 0.5 and y = 1.5 - 1 = 0.5, which with the machine at (-6.5, 0.5) gives (-6,
					// 1).
					k.transform.localPosition = new Vector3((n - 1) % 2 - 0.5f, 1.5f - (n - 1) / 2, -1);
					k.number = n;
					k.managerCreditCardMachine = machine;
					k.buttonPressImage = BlankSprite("KeyPressed");
					k.numberPressImage = BlankSprite("NumberPressed" + n);
				});
				key.anim = key.gameObject.AddComponent<Animator>();
				key.buttonImage = key.gameObject.AddComponent<SpriteRenderer>();
				key.numberImage = Make<SpriteRenderer>("Digit", key.transform);
				// Each key gets a 0.9-unit trigger that starts disabled.
				ShopBox(key, 0.9f, false);
				key.gameObject.AddComponent<Button>().onClick.AddPersistentListener(key.DoTap);
				machine.numbers.Add(key.gameObject);
				// numbersImage gets one sprite per key, so key n's sprite sits at index n - 1.
				machine.numbersImage.Add(BlankSprite("Number" + n));
			}
			// The machine gets four screen digits, Screen0 to Screen3.
			for (int i = 0; i < 4; i++) machine.screenDigits.Add(Make<SpriteRenderer>("Screen" + i, machine.transform));
			// At local (0, -2.5) under the machine, the slot lands at world (-6.5, -2).
			var slot = ShopZone<BabyShopActionZoneCreditCard>("CardSlot", machine.transform, 0, -2.5f, 1.2f, ActionObjectType.CREDITCARD, true);
			slot.manager = machine;
			slot.creditCardPlaceHolder = Make<Transform>("CardPlace", slot.transform).gameObject;
			slot.audioIdDrop = "CreditCard_Drop";
			// The slot object starts inactive; the card hint is triggered when it becomes visible.
			slot.gameObject.SetActive(false);
			card.StateZones.Add(slot);
			card.fullScroll = scene.scrollContent;
			// The card state and the finish state share the same machine Animator.
			card.creditCardMachine = finish.creditCardMachine = machineAnim;
			card.creditCard = creditCard.GetComponent<Animator>();

			// Finish: the bag comes in, then the photo of the box.
			finish.bag = Make<Animator>("Bag");
			finish.boxFather = father;
			finish.photoSessionManager = Make<PhotoSessionManager>("PhotoSession", null, p =>
			{
				p.mainObject = father.gameObject;
				// The device shot is half the main shot on each side: 32×24 against 64×48.
				p.mainScreenShot = ShopScreenShot("MainShot", p.transform, 64, 48);
				p.deviceScreenShot = ShopScreenShot("DeviceShot", p.transform, 32, 24);
				p.screenShotLocator = Make<ScreenShotLocatorManager>("Locator", p.transform, l => l.content = Make<TextureSetter>("Photo", l.transform).gameObject);
				p.screenShotLocator.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 3);
				MakePhotoAnimations(p, "BabyShop");
			});
			// The hints are built last, once the scroll view, body, tools, sew zones, slot and
			// card all exist.
			MakeBabyShopHelp(scene, view.transform, body, roller, needle, new[] { sewL, sewR }, slot, creditCard);
		}

		/// <summary>
		/// Creates a screenshot manager with a main layer and a camera controller set to the given
		/// width and height; it is used for both the main and the device shot.
		/// </summary>
		static CustomScreenShotManager ShopScreenShot(string name, Transform parent, int width, int height)
		{
			return Make<CustomScreenShotManager>(name, parent, s =>
			{
				s.mainLayer = Make<ScreenShotLayer>("MainLayer", s.transform);
				s.cameraController = Make<ScreenShotCameraController>("Camera", s.transform, c => { c.width = width; c.height = height; });
			});
		}

		// A scroll item: the source in the scroll and the clone its drag sends out, carrying the item's data (material, sprite).
		static GameObject ShopItem<D>(string name, ActionObjectType type) where D : DataMaterial
		{
			// The outer prefab is the item that stays in the scroll; the inner prefab is the clone
			// the drag spawns, which is what the zones actually test.
			return EngineHost.MakePrefab(name, go =>
			{
				go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
				var source = go.AddComponent<AppActionObjectInstantiate>();
				source.direction = Direction2D.UP;
				source.directionOffset = 45;
				go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
				go.AddComponent<SendEvent2ScrollRect>();
				// The item's lock is decided by its name; see MakeBabyShopItemLock.
				MakeBabyShopItemLock(go, name);
				source.prefab = EngineHost.MakePrefab(name + "Drag", clone =>
				{
					clone.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
					// The clone's ActionObjectType is what each zone's allowedActionObjects
					// checks.
					clone.AddComponent<AppActionObjectCollision>().type = type;
					clone.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
					// The Rigidbody2D lets the dragged clone's collider register contacts with the
					// zone triggers, which have no rigidbody.
					clone.AddComponent<Rigidbody2D>();
					var data = clone.AddComponent<D>();
					data.id = name;
					data.material = new Material(Shader.Find("Sprites/Default")) { name = name };
					// Each item carries two separate materials, name and name plus "Tool".
					data.materialTool = new Material(Shader.Find("Sprites/Default")) { name = name + "Tool" };
					data.sprite = BlankSprite(name);
				});
			});
		}

		// A drop zone with its trigger (size x size units), taking one kind of object, on release or on contact.
		static T ShopZone<T>(string name, Transform parent, float x, float y, float size, ActionObjectType type, bool on, bool release = true) where T : ActionZoneCollision
		{
			// Both the allowed type and releaseRequired are fixed at creation; the box zone later
			// overrides its allowed types.
			var zone = Make<T>(name, parent, z => { z.transform.localPosition = new Vector3(x, y, 0); z.allowedActionObjects = new[] { type }; z.releaseRequired = release; });
			// The trigger size is in local units, so any scale on the zone or its parent changes
			// its world size.
			ShopBox(zone, size, on);
			return zone;
		}

		// A tool dragged on the body: its collider, body, sprite and animator, in front of the zones.
		static T ShopTool<T>(string name, float x, float y, ActionObjectType type) where T : ActionObjectCollision
		{
			// The tool has no parent and sits at z -1, in front of the zones at z 0.
			var tool = Make<T>(name, null, t => { t.type = type; t.transform.position = new Vector3(x, y, -1); });
			// The tool's 1.2-unit collider is solid, not a trigger, and the Rigidbody2D lets it
			// report contacts with the zone triggers.
			tool.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
			tool.gameObject.AddComponent<Rigidbody2D>();
			tool.gameObject.AddComponent<SpriteRenderer>();
			tool.gameObject.AddComponent<Animator>();
			return tool;
		}

		static BoxCollider2D ShopBox(Component c, float size, bool on = true)
		{
			// Each call adds a new collider, so components looked up later with
			// GetComponent<BoxCollider2D> get the first one on the object.
			var box = c.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(size, size);
			box.isTrigger = true;
			box.enabled = on;
			return box;
		}

		static ParticlesController ShopParticles(Component c)
		{
			c.gameObject.AddComponent<ParticleSystem>();
			var particles = c.gameObject.AddComponent<ParticlesController>();
			// The particle controller is set not to play on start.
			particles.playOnStart = false;
			return particles;
		}

		// An opaque white square sprite (shapes to paint, brushes).
		static Sprite ShopSprite(string name, int size)
		{
			var texture = new Texture2D(size, size, TextureFormat.RGBA32, false) { name = name };
			// The size × size white pixels are written and then uploaded by Apply; for example,
			// size 16 gives 256 pixels. The pivot is the centre.
			texture.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), size * size).ToArray());
			texture.Apply();
			return Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
		}

		// BabyShop's hints: at each step of the scroll a hand from the scroll to the body (the scene's states name their group); the
		// body while the roller is first dragged; the sleeves to sew while the needle is dragged (a sewn sleeve's hint goes); a hand
		// from the card to the machine's slot once the slot is shown, gone once the card is in.
		static void MakeBabyShopHelp(BabyShopScene scene, Transform scroll, ActionZone body, ActionObjectCollision roller, ActionObjectCollision needle, ActionZone[] sews, ActionZone slot, ActionObjectCollision card)
		{
			var help = MakeHelpManager(scene, HelpTimes("Scroll", 4, 3, 6), HelpTimes("Card", 2, 3, 5));
			// The scroll hint moves from the scroll view's position to the body's.
			HelpMove(help, "HelpScroll", "Scroll", scroll.position, body.transform.position);
			HelpGroupPerState<BabyShopCreditCardState>(scene, "Scroll");
			HelpHand(help, "HelpPaint", "Paint", body.transform.position);
			// The paint hint lasts until the roller's first drag ends.
			roller.gameObject.AddComponent<UntilEndOfFirstDragHelpTrigger>().groupId = "Paint";
			// The sew hints are tied to dragging the needle.
			needle.gameObject.AddComponent<OnDragHelpTrigger>().groupId = "Sew";
			foreach (var sew in sews)
			{
				// Each sew zone gets its own hint id, such as HelpSewL and HelpSewR, so finishing
				// one sleeve removes only that sleeve's hint.
				HelpHand(help, "Help" + sew.name, "Sew", sew.transform.position);
				sew.gameObject.AddComponent<OnFinishedActionZoneHelpDeactivator>().helpIdList = new List<string> { "Help" + sew.name };
			}
			HelpMove(help, "HelpCard", "Card", card.transform.position, slot.transform.position);
			slot.gameObject.AddComponent<OnVisibleObjectHelpTrigger>().groupId = "Card";
			// Finishing the slot zone removes the card hint.
			slot.gameObject.AddComponent<OnFinishedActionZoneHelpDeactivator>().helpIdList = new List<string> { "HelpCard" };
		}

		// The second and third item of each step's scroll are the scene's product; the first stays free.
		static void MakeBabyShopItemLock(GameObject item, string name)
		{
			// Only names ending in "1" stay free: BaseColor1 is open, while BaseColor2 and
			// BaseColor3 are locked behind the scene's purchase.
			if (!name.EndsWith("1")) MakeItemLock(item, new Vector2(100, 100), name, PurchaseDefs.SCENE_BABYSHOP, PurchasePopupDefs.SCENE_BABYSHOP);
		}
	}
}
