/*
 * Closing state of the kindergarten scene: both babies smile, particles and the finish audio start
 * at once, the game is won after 0.5 s, and the polaroid audio and scene points follow 0.5 s
 * later.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

public class KindergartenFinishState : SceneStateBase {

    public ParticlesController particles;
    public Animator boy;
    public Animator girl;
    
    public override void InitState()
    {
        // Started by name, so FinishScene must keep its name.
        StartCoroutine("FinishScene");
    }

    public IEnumerator FinishScene() 
    {
        KindergartenScene _scene = GameManager.Instance.currentScene as KindergartenScene;
        boy.Play("Common_sonreir");
        girl.Play("Common_sonreir");
        particles.Play();
        _scene.PlayAudio("Finish_State");
        yield return new WaitForSeconds(0.5f);
        _scene.WinGame();
        yield return new WaitForSeconds(0.5f);
        _scene.PlayAudio("Kindergarten_Polaroid");
        _scene.AddScenePoints();
    }
}
