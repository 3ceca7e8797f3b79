/*
 * Runs the serving phase, in which the player attends clients until a target count is reached. On
 * entry it shows the food scroll and progress bar, subscribes to the restaurant's client-attended
 * event, and starts serving with a target taken from config or the setup. Each update maps
 * attended clients to a 0 to 100 progress value and finishes the state once the target is met.
 * Each attended client also makes the scene re-evaluate its state. On exit or destruction the
 * subscription is removed, and on exit the restaurant is reset.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class CateringServingState : SceneStateBase
{
    private const string CLIENTS_TO_ATTENDS_PARAM = "ClientsToAttends";

    private int _clientsToFinish;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        CateringScene scene = currentScene as CateringScene;
        if( scene != null &&
            scene.setup != null &&
            scene.setup.restaurantController != null )
        {
            scene.setup.restaurantController.OnClientAttended.RemoveListener( HandleClientAttended );
        }
    }

    public override void InitState()
    {
        base.InitState();

        CateringScene scene = currentScene as CateringScene;

        scene.setup.DoInFoodScroll();
        scene.setup.DoInProgressBar();
        scene.PlayAudio("in_baked");

        scene.setup.restaurantController.OnClientAttended.AddListener( HandleClientAttended );
        scene.setup.restaurantController.StartServingState();

        // The same target is stored locally and given to the restaurant, so its meal requests stop
        // at the count where this state finishes.
        _clientsToFinish = GetClientsToAttends();
        scene.setup.restaurantController.clientsToAttend = _clientsToFinish;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        CateringScene scene = currentScene as CateringScene;
        
        // Update progress Bar
        int clientsAttended = scene.setup.restaurantController.ClientsAttended;
        int clientsToFinish = _clientsToFinish;

        ProgressBarController progressBar = scene.setup.progressBar;
        if( progressBar != null )
        {
            // Percentage of the target: 3 of 6 attended gives 3*100/6 = 50. The float cast makes 1
            // of 3 give 33.3 instead of 33.
            progressBar.SetValue( (float)clientsAttended * 100 / clientsToFinish );
        }

        // The finish check uses the same count that was given to clientsToAttend.
        if( clientsAttended >= clientsToFinish )
        {
            scene.setup.progressBarAnimator.Play( "HeartLigth" );
            _finished = true;
        }
    }

    public override void FinishState()
    {
        base.FinishState();

        CateringScene scene = currentScene as CateringScene;
        scene.setup.restaurantController.OnClientAttended.RemoveListener( HandleClientAttended );
        scene.setup.restaurantController.ResetRestaurant();
    }


    private void HandleClientAttended()
    {
        CateringScene scene = currentScene as CateringScene;
        scene.UpdateSceneState();

        AnalyticsManager.GetInstance().TrackObjectiveCompleted( true );
    }

    /// <summary>
    /// Returns the setup's default unless the game config holds a custom param for the current
    /// level that parses as an int. An empty or non-numeric value keeps the default.
    /// </summary>
    private int GetClientsToAttends()
    {
        CateringScene scene = currentScene as CateringScene;
        int result = scene.setup.clientsAttendedToFinish;

        if( GameManager.exists )
        {
            GameConfigManager gameConfigManager = GameManager.Instance.GameConfigManager as GameConfigManager;
            string sceneCustomParam = gameConfigManager.GetSceneCustomParam( Application.loadedLevelName, CLIENTS_TO_ATTENDS_PARAM );

            int value;
            if( !string.IsNullOrEmpty( sceneCustomParam ) )
            {
                if( int.TryParse( sceneCustomParam, out value ) )
                {
                    result = value;
                }
            }
        }

        return result;
    }
}
