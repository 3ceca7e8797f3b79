using UnityEngine;

/// <summary>
/// Tap en el Action Object de HOF
/// </summary>

public class HallOfFameActionObjectTap : ActionObjectTap 
{
	protected override void DoTap ()
	{
		// Taps are passed on only when the manager is a Hall of Fame manager; otherwise they are
		// ignored.
		HallOfFameActionObjectManager fameManager = manager as HallOfFameActionObjectManager;
		if(fameManager != null)
		{
		    fameManager.DoTapWithActionObject(this);
		}
	}
}
