/*
 * Ends the catering scene: on entry it starts a coroutine that waits two seconds, then tells the
 * current catering scene the game is won and adds its points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using com.CYNORIX.GameManagerFramework;

public class CateringFinishState : SceneStateBase
{

    public override void InitState()
    {
        base.StartCoroutine( "FinishScene" );
    }

    public override void UpdateState()
    {
    }

    public IEnumerator FinishScene()
    {
        yield return new WaitForSeconds( 2 );

        CateringScene _scene = GameManager.Instance.currentScene as CateringScene;
        _scene.WinGame();
        _scene.AddScenePoints();
    }
}
