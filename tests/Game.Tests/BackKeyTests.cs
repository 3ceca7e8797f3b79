/*
 * Checks the Android back key (Escape): on the title screen it quits once, while from an activity
 * scene it loads the home menu without quitting, and a second press there quits.
 */
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BackKeyTests : AppTest
	{
		[Fact]
		public void Android_back_key_quits_on_home_and_title_and_loads_home_from_an_activity()
		{
			StartAtTitle();
			Assert.True(DisableSystemUI.Calls > 0);
			EngineHost.PressKey(KeyCode.Escape);
			Assert.Equal(1, Application.QuitCount);

			Restart();   // the game quit; it is started again
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_PHARMACY);
			EngineHost.PressKey(KeyCode.Escape);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.MENU_HOME), 10f));
			Assert.Equal(0, Application.QuitCount);
			EngineHost.PressKey(KeyCode.Escape);
			Assert.Equal(1, Application.QuitCount);
			NoExceptions();
		}
	}
}
