/*
 * Creates a debug manager with no debug app installed and checks that its gate stays shut: every
 * debug object is hidden, the log is invisible and there is no custom server URL. The test then
 * turns on the remove-payments object by hand and calls its private reset, which must clear a
 * saved purchase and log a message. Last it calls the private delete of saved data and restarts,
 * and the user data must be gone.
 */
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DebugTests : GameTest
	{
		[Fact]
		public void Without_the_debug_app_the_debug_gate_stays_closed_remove_payments_removes_the_bought_ones_and_delete_player_prefs_wipes_the_save()
		{
			DebugManager debug = null;
			EngineHost.MakeObjects(() => debug = GameScenes.MakeDebugManager());
			// One engine step is enough for the manager to report ready. Its look for the debug
			// app shows up as a launch-intent request among the recorded Java calls.
			EngineHost.Step();
			Assert.True(debug.ready);
			Assert.False(debug.activeDebug);
			Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("getLaunchIntentForPackage"));
			Assert.False(debug.fpsDisplayGO.activeSelf);
			Assert.False(debug.deletePlayerPrefsGO.activeSelf);
			Assert.False(debug.removePaymentsGO.activeSelf);
			Assert.False(debug.debugLog.visible);
			Assert.Null(debug.GetDebugParam(JsonSource.CUSTOM_SERVER_ROOT_URL));

			PaymentsManager payments = null;
			EngineHost.MakeObjects(() => payments = GameScenes.MakePaymentsManager());
			// The payments manager must be ready, within 5 s of engine time, before its flag is
			// written, so the reset acts on a set-up manager.
			Assert.True(EngineHost.RunUntil(() => payments.ready, 5f));
			PersistenceManager.SaveBool("com.elvetec.mnb3.all", true);
			debug.removePaymentsGO.SetActive(true);   // as the open debug gate does
			var remove = debug.removePaymentsGO.GetComponent<DebugRemovePayments>();
			// The reset is non-public, so it is reached through reflection. A null argument array
			// fits its empty parameter list.
			typeof(DebugRemovePayments).GetMethod("ResetAllPayments", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(remove, null);
			Assert.False(payments.IsPaymentPurchased("com.elvetec.mnb3.all"));
			// The log keeps its lines in a private list, which is read here through reflection.
			Assert.Contains("All payments removed", ((System.Collections.ArrayList)typeof(DebugLog).GetField("messages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(debug.debugLog)).ToArray());

			PersistenceManager.SaveString(AppPersistence.USER_DATA, "{}");
			var delete = debug.deletePlayerPrefsGO.GetComponent<DebugDeletePlayerPrefs>();
			typeof(DebugDeletePlayerPrefs).GetMethod("DeleteData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(delete, null);
			// Restart empties memory but keeps the disk, so the check below reads what the delete
			// left in the save.
			Restart();
			Assert.False(PersistenceManager.ExistKey(AppPersistence.USER_DATA));
			NoExceptions();
		}
	}
}
