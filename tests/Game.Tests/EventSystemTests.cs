using Player;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class EventSystemTests : GameTest
	{
		[Fact]
		public void Tap_on_a_tap_receiver_in_the_camera_canvas_fires_its_tap()
		{
			int taps = 0;
			TapReceiver receiver = null;
			EngineHost.MakeObjects(() =>
			{
				var cam = GameScenes.Make<Camera>("Main Camera", null, c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10); });
				GameScenes.Make<EventSystem>("EventSystem");
				var canvas = GameScenes.Make<Canvas>("Canvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; });
				canvas.gameObject.AddComponent<GraphicRaycaster>();
				receiver = GameScenes.Make<TapReceiver>("Tap", canvas.transform, r =>
				{
					r.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(200, 200);
					r.OnDown = new UnityEvent(); r.OnUp = new UnityEvent(); r.OnTap = new UnityEvent();
					r.OnTap.AddListener(() => taps++);
				});
			});
			EngineHost.Step();

			EngineHost.Tap(new Vector2(Screen.width / 2f + 90, Screen.height / 2f - 90));
			EngineHost.Tap(new Vector2(Screen.width / 2f + 110, Screen.height / 2f));
			Assert.Equal(1, taps);
			Assert.Equal(TapReceiver.TapState.IDLE, receiver.state);
			NoExceptions();
		}
	}
}
