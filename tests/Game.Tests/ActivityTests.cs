using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ActivityTests : GameTest
	{
		// The scene's objects stay inactive: only the called rule runs, not the scene's start.
		static T MakeInactive<T>(string name) where T : Component
		{
			var go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		[Fact]
		public void Kindergarten_kitchen_raises_its_first_food_slot_events_once_each()
		{
			var scene = MakeInactive<KindergartenScene>("KindergartenScene");
			GameManager.Instance.currentScene = scene;
			var slots = new List<string>();
			scene.OnSceneEvent.AddListener(e => slots.Add(((SceneEventDataSlot)e).currentState));
			var kitchen = MakeInactive<KindergartenKitchenController>("Kitchen");
			kitchen.feedingBottleDone = kitchen.fruitPlateDone = kitchen.porridgePlateDone = true;

			kitchen.CheckFistFullFood();
			kitchen.CheckFistFullFood();
			Assert.True(kitchen.checkZones());
			Assert.True(kitchen.checkZones());
			Assert.Equal(new[] { "1", "2" }, slots);
			NoExceptions();
		}

		[Fact]
		public void BabyShop_card_machine_takes_its_code_in_order_ignores_wrong_taps_and_swipes_after_the_fourth_digit()
		{
			var machine = new GameObject("CardMachine").AddComponent<BabyShopCreditCardController>();
			machine.star = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
			for (int i = 0; i < 8; i++)
			{
				var button = new GameObject("Number" + (i + 1));
				button.AddComponent<Animator>();
				button.AddComponent<BoxCollider2D>();
				machine.numbers.Add(button);
				machine.numbersImage.Add(Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
			}
			for (int i = 0; i < 4; i++) machine.screenDigits.Add(new GameObject("Digit" + i).AddComponent<SpriteRenderer>());
			machine.currentCreditCard = new GameObject("Card");
			machine.currentCreditCard.AddComponent<Animator>();
			machine.particlesCard = new GameObject("Particles").AddComponent<ParticlesController>();

			machine.StartSequence();
			var code = new List<int>(machine.sequence);
			machine.touchNumber(code[0] % 8 + 1);
			Assert.Same(machine.star, machine.screenDigits[0].sprite);
			for (int i = 0; i < 3; i++) machine.touchNumber(code[i]);
			Assert.Same(machine.numbersImage[code[2] - 1], machine.screenDigits[2].sprite);
			Assert.Same(machine.star, machine.screenDigits[3].sprite);
			Assert.True(machine.numbers[0].GetComponent<BoxCollider2D>().enabled);
			machine.touchNumber(code[3]);
			Assert.All(machine.numbers, n => Assert.False(n.GetComponent<BoxCollider2D>().enabled));
			NoExceptions();
		}
	}
}
