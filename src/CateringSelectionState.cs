/*
 * Keeps the client selection phase going until no table is empty. On entry it copies the setup's
 * table list and tells the restaurant to start selection. Each update rechecks for empty tables,
 * and on exit it turns off table taps and drops its references.
 */
using UnityEngine;

public class CateringSelectionState : SceneStateBase
{

    [Debug]
    public TableController[] tableControllers;

    public override void InitState()
    {
        base.InitState();

        CateringScene scene = currentScene as CateringScene;
        if( scene != null )
        {
            CateringSetup setup = scene.setup;
            // Cloning gives a separate array, so nulling entries in FinishState leaves the setup's
            // own array intact.
            tableControllers = (TableController[])setup.tableControllers.Clone();
            setup.restaurantController.StartClientSelectionState();
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        _finished = true;

        for( int i = 0; i < this.tableControllers.Length; i++ )
        {
            if( tableControllers[i].IsEmpty )
            {
                _finished = false;
                break;
            }
        }
    }

    public override void FinishState()
    {
        base.FinishState();

        if( tableControllers != null )
        {            
            for( int i = 0; i < tableControllers.Length; i++ )
            {
                tableControllers[i].SetSelectionTapActive( false );
                tableControllers[i] = null;
            }
            tableControllers = null;
        }
    }
}
