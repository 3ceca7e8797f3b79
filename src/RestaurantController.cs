/*
 * Drives the restaurant tables through selection and serving. In selection, only the first empty
 * table glows and accepts a tap; tapping it opens a client selection popup, the chosen mommy and
 * baby are seated there, and the next empty table is highlighted. In serving, Update periodically
 * gives a random idle table a random meal to expect, with a cap on how many tables wait at once.
 * When a table receives an item, an activity popup matched to the meal's action object type opens,
 * and finishing it counts the client as attended and raises OnClientAttended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using com.CYNORIX.GameManagerFramework;

public class RestaurantController : CustomMono
{
    // -------------------------------------------
    // Nested types
    // -------------------------------------------
    public enum RestaurantState
    {
        IDLE,
        CLIENT_SELECTION,
        CLIENT_SERVING,
        POPUP_ACTIVITY
    }

    // -------------------------------------------
    // Public properties
    // -------------------------------------------
    public int ClientsAttended { get { return _clientsAttended; } }

    //
    // Scene
    //
    [RedNull]
    public CateringScene scene;

    /// <summary>
    /// Uses the inspector value if set. Otherwise it fetches the scene from the game manager and
    /// caches it in the field. Returns null when no game manager exists.
    /// </summary>
    private CateringScene Scene
    {
        get
        {
            if( this.scene != null )
            {
                return this.scene;
            }

            if( GameManager.exists )
            {
                this.scene = GameManager.Instance.currentScene as CateringScene;
                if( scene == null )
                {
                    Debug.LogWarning( "[RestaurantController] Something wrong!! Scene == NULL :(" );
                }

                return this.scene;
            }

            return null;
        }
    }

    /// <summary>
    /// Returns the scene's setup, or null when no scene resolves. A resolved scene without a setup
    /// logs a warning and still returns null.
    /// </summary>
    private CateringSetup SceneSetup
    {
        get
        {
            CateringScene scene = this.Scene;
            if( scene != null )
            {
                if( scene.setup == null )
                {
                    Debug.LogWarning( "[RestaurantController] Something wrong!! SceneSetup == NULL :(" );
                }
                return scene.setup;
            }

            return null;
        }
    }

    //
    // Configuration
    //
    [Debug]
    public RestaurantState state;

    [Tooltip( "Time for first random Client configuration" )]
    [Range( 1, 9 )]
    public int timeForFirstRandomClient;

    [Tooltip( "Time between random Client configuration" )]
    [Range( 1, 9 )]
    public int timeBetweenRandomClient = 3;

    [Tooltip( "Max Clients waiting at the same time" )]
    [Range( 1, 9 )]
    public int maxClientsWaiting = 2;

    [Debug]
    public int clientsToAttend;

    /// <summary>
    /// Counts tables whose IsEmpty is false; with three tables of which two are occupied it yields
    /// 2.
    /// </summary>
    public int CurrentClients
    {
        get
        {
            int result = 0;
            for( int i = 0; i < this.tableControllers.Length; i++ )
            {
                if( !this.tableControllers[i].IsEmpty )
                {
                    ++result;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Incremented only when an activity popup closes finished. Update compares it with
    /// clientsToAttend to stop new meal requests.
    /// </summary>
    [Debug]
    public int _clientsAttended;

    [Debug]
    public float _time;

    //
    // Popups
    //
    [RedNull]
    public Transform popupPlaceholder;

    [Tooltip( "Popup depending on ActionObject" )]
    public PairAOTypePopupActivity[] activityConfiguration;

    [Tooltip( "Clients" )]
    public TableController[] tableControllers;

    [Tooltip( "Available courses to ask for" )]
    public MealAsset[] mealAssets;

    [RedNull]
    public PopupActivity popupSelection;

    private PopupActivity _popupActivity;

    //
    // Current restaurant state
    //

    [Debug]
    public TableController currentTable;

    public UnityEvent OnClientAttended;

    private Coroutine _InstantiatePopupCor;

    /// <summary>
    /// Makes scene event slot "3" go out only for the first activity popup that opens.
    /// </summary>
    private bool _firstActivityPopup;

    protected override void Awake()
    {
        base.Awake();

        // Starting at timeBetween minus timeForFirst makes the first request come after about
        // timeForFirst seconds: with 3 and 1 the timer starts at 2 and passes 3 after about one
        // second.
        _time = timeBetweenRandomClient - timeForFirstRandomClient;
    }

    /// <summary>
    /// Runs only while serving and under the target. Once the timer exceeds the interval and fewer
    /// than maxClientsWaiting tables are waiting, it requests a meal. While the waiting cap is
    /// reached the timer keeps growing, so a request follows as soon as a slot frees.
    /// </summary>
    protected virtual void Update()
    {
        if( state == RestaurantState.CLIENT_SERVING &&
            _clientsAttended < clientsToAttend )
        {
            _time += Time.deltaTime;

            if( _time > timeBetweenRandomClient &&
                GetClientCount( ClientState.WAITING ) < maxClientsWaiting )
            {
                SetupClientExpectingMeal();
                // Resets even when no idle table or meal was found, so the next try waits a full
                // interval.
                _time = 0;
            }
        }
    }

    /// <summary>
    /// Unsubscribes from every table, destroys any open popup and clears references, so no handler
    /// outlives this component.
    /// </summary>
    private void OnDestroy()
    {
        if( tableControllers != null )
        {
            for( int i = 0; i < tableControllers.Length; i++ )
            {
                tableControllers[i].OnTableSelection -= HandleTableSelection;
                tableControllers[i].OnItemReceived.RemoveListener( HandleClientItemReceived );
            }
            tableControllers = null;
        }

        if( _popupActivity != null )
        {
            Destroy( _popupActivity.gameObject );
        }
        currentTable = null;
        scene = null;
    }

    /// <summary>
    /// Sets the idle state and calls Reset on every table; CateringServingState calls this when
    /// leaving serving.
    /// </summary>
    public void ResetRestaurant()
    {
        Debug.Log( "[RestaurantController] ResetRestaurant" );

        state = RestaurantState.IDLE;

        for( int i = 0; i < tableControllers.Length; i++ )
        {
            tableControllers[i].Reset();
        }
    }

    public void StartClientSelectionState()
    {
        state = RestaurantState.CLIENT_SELECTION;
        UpdateTableSelectionGlow();
    }

    /// <summary>
    /// Leaves exactly one table tappable. Each table's handler is removed first, so repeated calls
    /// never stack subscriptions. The first empty table in array order then gets the tap, glow and
    /// handler, and all others have tap and glow off. If no table is empty, all are off.
    /// </summary>
    public void UpdateTableSelectionGlow()
    {
        TableController firstEmptyTable = null;
        for( int i = 0; i < tableControllers.Length; i++ )
        {
            //remove all listener
            tableControllers[i].OnTableSelection -= HandleTableSelection;

            if( firstEmptyTable == null && tableControllers[i].IsEmpty )
            {
                firstEmptyTable = tableControllers[i];
            }
            else
            {
                tableControllers[i].SetSelectionTapActive( false );
                tableControllers[i].SetGlowActive( false );
            }
        }

        if( firstEmptyTable != null )
        {
            firstEmptyTable.SetSelectionTapActive( true );

            //only one listener
            firstEmptyTable.OnTableSelection += HandleTableSelection;

            firstEmptyTable.SetGlowActive( true );
        }
    }

    /// <summary>
    /// The handler is removed before the check, so a tap that arrives while a popup exists is
    /// dropped and that table stops listening. Otherwise the table becomes current and the
    /// selection popup opens under popupPlaceholder.
    /// </summary>
    public void HandleTableSelection( TableController table )
    {
        table.OnTableSelection -= HandleTableSelection;

        if( _popupActivity == null )
        {
            currentTable = table;

            _popupActivity = Instantiate( popupSelection, Vector3.zero, Quaternion.identity ) as PopupActivity;
            _popupActivity.transform.SetParent( this.popupPlaceholder, false );
            _popupActivity.OnClosed.AddListener( HandlePopupClientSelectionClosed );

            _popupActivity.Open();
        }
    }

    /// <summary>
    /// Seats the chosen mommy and baby at the current table, moves the highlight to the next empty
    /// table and makes the scene re-evaluate its state. The popup is destroyed in every case, also
    /// when it is not a PopupClientSelection.
    /// </summary>
    private void HandlePopupClientSelectionClosed()
    {
        _popupActivity.OnClosed.RemoveListener( HandlePopupClientSelectionClosed );

        PopupClientSelection popup = _popupActivity as PopupClientSelection;
        if( popup == null )
        {
            Debug.LogWarning( "[HandlePopupClientSelectionClosed] CRITICAL PopupActivity is not PopupClientSelection" );
        }
        else
        {
            ToolConfigStatic mommyConfig = popup.GetSelectedMommyConfig();
            ToolConfigStatic babyConfig = popup.GetSelectedBabyConfig();
            
            InstantiateClientInTable( currentTable, mommyConfig, babyConfig );

            UpdateTableSelectionGlow();

            CateringScene scene = this.Scene;
            if( scene != null )
            {
                scene.UpdateSceneState();
            }
        }

        Destroy( _popupActivity.gameObject );
        _popupActivity = null;
    }

    /// <summary>
    /// Looks up client assets by config id and instantiates their views under the table's mommy and
    /// baby placeholders. Setting the table to IDLE makes it eligible for random meal requests.
    /// When exactly one table is then occupied, scene event slot "1" is sent. Without a setup
    /// nothing happens.
    /// </summary>
    private void InstantiateClientInTable( TableController table, ToolConfigStatic mommyConfig, ToolConfigStatic babyConfig )
    {
        CateringSetup setup = this.SceneSetup;
        if( setup == null )
        {
            return;
        }

        ClientAsset mommyAsset = setup.GetClientAsset( mommyConfig.id );
        ClientAsset babyAsset = setup.GetClientAsset( babyConfig.id );

        // instantiate mommy
        ClientView mommyView = Instantiate( mommyAsset.clientView, Vector3.zero, Quaternion.identity ) as ClientView;
        mommyView.transform.SetParent( table.mommyPlaceholder, false );
        currentTable.AddMommyClientView( mommyView );

        // instantiate baby
        ClientView babyView = Instantiate( babyAsset.clientView, Vector3.zero, Quaternion.identity ) as ClientView;
        babyView.transform.SetParent( table.babyPlaceholder, false );
        currentTable.AddBabyClientView( babyView );

        table.PlayParticlesOnClientSitDown();

        table.ChangeState( ClientState.IDLE );

        if( CurrentClients == 1 )
        {
            SendSceneEventSlot( "1" );
        }
    }

    /// <summary>
    /// Enables every table's action zone, subscribes to item deliveries and restarts the request
    /// timer.
    /// </summary>
    public void StartServingState()
    {
        state = RestaurantState.CLIENT_SERVING;

        for( int i = 0; i < tableControllers.Length; i++ )
        {
            tableControllers[i].SetActionZoneActive( true );
            tableControllers[i].OnItemReceived.AddListener( HandleClientItemReceived );
        }

        _time = timeBetweenRandomClient - timeForFirstRandomClient;
    }

    /// <summary>
    /// Does nothing when no table is idle or the picked meal entry is null.
    /// </summary>
    public void SetupClientExpectingMeal()
    {
        TableController table = GetRandomIdleTable();
        if( table == null )
        {
            // all chairs are busy!!
            return;
        }

        MealAsset meal = GetRandomMeal();
        if( meal == null )
        {
            return;
        }

        table.SetExpectedMeal( meal );
    }

    protected virtual void HandleClientItemReceived( ClientController client )
    {
        // Start coroutine for wait one frame because DoTap of actionObjects run after/before (??)
        _InstantiatePopupCor = StartCoroutine( _HandleClientItemReceivedCor( client ) );
    }

    /// <summary>
    /// After a frame end, it finds the popup for the expected meal's action object type; with no
    /// match it logs and leaves the state unchanged. Otherwise it enters POPUP_ACTIVITY,
    /// deactivates all tables and records the current table. After another frame end it disables
    /// the food scroll and opens the popup under the scene's placeholder.
    /// </summary>
    private IEnumerator _HandleClientItemReceivedCor( ClientController client )
    {
        yield return new WaitForEndOfFrame();

        //
        // 1. Get tools configuration
        //
        TableController table = client as TableController;
        MealAsset meal = table.GetExpectedMeal();
        PopupActivity activity = GetPopupActivityByMeal( meal );
        if( activity == null )
        {
            Debug.Log( string.Format( "PopupActivity for {0} NOT implemented!!", meal.actionObjectType.ToString() ) );
            yield break;
        }
        //
        // 2. Prepare environment
        //
        state = RestaurantState.POPUP_ACTIVITY;
        SetClientsActive( false );
        currentTable = table;

        scene = this.Scene;
        CateringSetup setup = this.SceneSetup;
        yield return new WaitForEndOfFrame();

        // Deactivate scroll to prevent bad tap
        setup.SetFoodScrollActionObjectsActive( false );

        //
        // 3. Instantiate Popup Activity
        //
        _popupActivity = Instantiate( activity, Vector3.zero, Quaternion.identity ) as PopupActivity;
        _popupActivity.transform.SetParent( scene.popupPlaceholder, false );
        _popupActivity.OnOpened.AddListener( HandlePopupActivityOpened );
        _popupActivity.OnClosed.AddListener( HandlePopupActivityClosed );

        _popupActivity.gameObject.SetActive( true );
        _popupActivity.animator.enabled = true;
        _popupActivity.Open();
    }

    private void HandlePopupActivityOpened()
    {
        _popupActivity.OnOpened.RemoveListener( HandlePopupClientSelectionClosed );

        if( !_firstActivityPopup )
        {
            SendSceneEventSlot( "3" );
            _firstActivityPopup = true;
        }
    }

    /// <summary>
    /// A finished activity counts the client, sets the table to EATING and raises OnClientAttended.
    /// Finished or not, the popup is destroyed, and the scroll, the tables and the serving state
    /// are restored.
    /// </summary>
    private void HandlePopupActivityClosed()
    {
        _popupActivity.OnClosed.RemoveListener( HandlePopupActivityClosed );

        if ( _popupActivity.IsFinished )
        {
            _clientsAttended++;
            currentTable.ChangeState( ClientState.EATING );
            OnClientAttended.Invoke();
        }

        //
        // Prepare environment
        //
        Destroy( _popupActivity.gameObject );
        _popupActivity = null;

        CateringSetup setup = this.SceneSetup;
        setup.SetFoodScrollActionObjectsActive( true );
        
        SetClientsActive( true );
        state = RestaurantState.CLIENT_SERVING;
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so with four meals the index is 0
    /// to 3. A null entry at that index gives null and a warning.
    /// </summary>
    private MealAsset GetRandomMeal()
    {
        if( mealAssets != null && mealAssets.Length > 0 )
        {
            int random = UnityEngine.Random.Range( 0, mealAssets.Length );
            if( mealAssets[random] != null )
            {
                return mealAssets[random];
            }
        }

        Debug.LogWarning( "[RestaurantController] GetRandomCourse mealAssets wrong configuration!!" );
        return null;
    }

    /// <summary>
    /// Collects tables in the IDLE state and picks one uniformly; returns null when none are idle.
    /// </summary>
    private TableController GetRandomIdleTable()
    {
        if( tableControllers != null && tableControllers.Length > 0 )
        {
            List<TableController> idleTables = new List<TableController>();
            for( int i = 0; i < tableControllers.Length; i++ )
            {
                if( tableControllers[i].State == ClientState.IDLE )
                {
                    idleTables.Add( tableControllers[i] );
                }
            }

            if( idleTables.Count > 0 )
            {
                int random = UnityEngine.Random.Range( 0, idleTables.Count );
                if( idleTables[random] != null )
                {
                    return idleTables[random];
                }
            }
        }

        return null;
    }

    private int GetClientCount( ClientState state )
    {
        int result = 0;

        for( int i = 0; i < tableControllers.Length; i++ )
        {
            if( tableControllers[i].State == state )
            {
                result++;
            }
        }

        return result;
    }

    private void SetClientsActive( bool active )
    {
        for( int i = 0; i < tableControllers.Length; i++ )
        {
            tableControllers[i].SetActive( active );
        }
    }

    /// <summary>
    /// Returns the popup of the first entry whose type matches the meal's action object type, or
    /// null.
    /// </summary>
    private PopupActivity GetPopupActivityByMeal( MealAsset meal )
    {
        for( int i = 0; i < this.activityConfiguration.Length; i++ )
        {
            if( this.activityConfiguration[i].type == meal.actionObjectType )
            {
                return this.activityConfiguration[i].popupActivity;
            }
        }

        return null;
    }

    /// <summary>
    /// Wraps the slot string in a scene event and passes it to the scene; logs a warning when no
    /// scene resolves.
    /// </summary>
    private void SendSceneEventSlot( string slot )
    {
        CateringScene scene = this.Scene;
        if( scene == null )
        {
            Debug.LogWarning( "[RestaurantController] SendSceneEventSlot Scene == NULL" );
        }
        else
        {
            SceneEventDataSlot slotData = new SceneEventDataSlot( slot );
            scene.HandleSceneEvent( slotData );
        }
    }
}
