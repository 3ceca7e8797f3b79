/*
 * Room step: on entry it runs the base setup, swaps both diaper sprites to the towel, re-enables
 * every messy-hair zone, destroys the listed bubble objects and adds two audio layers. On exit it
 * reports the objective before the base teardown.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;
using System.Collections.Generic;

public class KindergartenRoomState : KidergartenBaseState {

	public SpriteRenderer boyDiapperSprite;
	public SpriteRenderer girlDiapperSprite;
    public KindergartenMessyHairController boyMessyHair;
    public KindergartenMessyHairController girlMessyHair;
    public List<GameObject> bubbles = new List<GameObject>();

	public UnityEngine.Sprite towelSprite;

	public override void InitState ()
    {
        base.InitState();
		// Both babies share one towel sprite.
		boyDiapperSprite.sprite = towelSprite;
		girlDiapperSprite.sprite = towelSprite;
        ShowMessyHair();
        DestroyBubbles();
        KindergartenScene scene = GameManager.Instance.currentScene as KindergartenScene;
        scene.PlayAudio("Room_Init_State");
        scene.audioConfig.AddAudioLayer();
        scene.audioConfig.AddAudioLayer();
	}

    public void ShowMessyHair()
    {
        // Re-enables the sprite and collider of each hair zone on both controllers so combing can
        // be done in this state.
        List<KidergartenActionZoneCombHair> boyHairs = boyMessyHair.hairZones;
        List<KidergartenActionZoneCombHair> girlHairs = girlMessyHair.hairZones;

        for(int i =0; i < boyHairs.Count; ++i)
        {
            boyHairs[i].gameObject.GetComponent<SpriteRenderer>().enabled = true;
            boyHairs[i].gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }

        for (int i = 0; i < girlHairs.Count; ++i)
        {
            girlHairs[i].gameObject.GetComponent<SpriteRenderer>().enabled = true;
            girlHairs[i].gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void DestroyBubbles()
    {
        for (int i = 0; i < bubbles.Count; ++i) {
            // Unity defers the destruction to the end of the frame, so the list still holds the
            // references afterwards.
            Object.Destroy(bubbles[i].gameObject);
        }
    }
    
    public override void FinishState()
    {
        AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
        base.FinishState();
    }
}
