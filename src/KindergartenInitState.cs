/*
 * Entry state: it skips the base entry setup and runs one update at once, so it advances to
 * nextState immediately when all its StateZones are finished or the list is empty.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class KindergartenInitState : KidergartenBaseState
{
    public override void InitState()
    {
        UpdateState();
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }

    public override void FinishState()
    {
        base.FinishState();
    }
   
}
