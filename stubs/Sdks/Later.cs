// Stand-in helper for the SDK stand-ins: answers come on a later frame of the engine, as a native plugin's would.
using System;
using UnityEngine.StandIn;

static class Later
{
	internal static void Run(Action action)
	{
		Engine.After(0f, () => { try { action(); } catch (Exception e) { Engine.Report(e); } });
	}
}
