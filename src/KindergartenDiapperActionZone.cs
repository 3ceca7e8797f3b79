/*
 * Drop zone for a diaper. A drop opens diapers on both babies, hides the toilet sprites, keeps the
 * dropped tool's source, destroys the dragged object and locks the zone. hideDiappers unlocks the
 * zone and resets both diapers so the swipe steps can run again.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class KindergartenDiapperActionZone : ActionZoneCollision {
	public GameObject boyDiapper;
	public SpriteRenderer boyToiletSprite;
	public GameObject girlDiapper;
	public SpriteRenderer girlToiletSprite;
	public KindergartenActionObjectToolInstantiate sourceDiapper;


    public BoxCollider2D colliderAnimBoy;
    public BoxCollider2D colliderAnimGirl;

    public string dropId;

    public bool isFirstTime = true;
	
	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
       
        KindergartenScene scene = GameManager.Instance.currentScene as KindergartenScene;
        // The shared intro audio plays only on the first drop; dropId plays on every drop.
        if (isFirstTime) {
            isFirstTime = false;
            scene.PlayAudio("Drop_Diapper");
        }
        // The zone stays disabled until hideDiappers re-enables it, so a second drop cannot happen
        // while the diapers are open.
        GetComponent<BoxCollider2D>().enabled = false;

        scene.PlayAudio(dropId);
        boyDiapper.SetActive(true);
		boyDiapper.GetComponent<Animator>().Play("Open");
		boyToiletSprite.enabled = false;

        girlDiapper.SetActive(true);
		girlDiapper.GetComponent<Animator>().Play("Open");
        girlToiletSprite.enabled = false;

		// The dropped object must be a KindergartenActionObjectTool; otherwise tool is null and
		// the next line throws.
		KindergartenActionObjectTool tool = actionObject as KindergartenActionObjectTool;
		sourceDiapper = tool.source;
		Object.Destroy(actionObject.gameObject);

        colliderAnimBoy.enabled = false;
        colliderAnimGirl.enabled = false;
    }

    /// <summary>
    /// Plays Open before deactivating each diaper, then clears its swipe zone's isFinished so it
    /// must be swiped again.
    /// </summary>
    public void hideDiappers()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        boyDiapper.GetComponent<Animator>().Play("Open");
        boyDiapper.SetActive(false);
        boyDiapper.GetComponent<KindergartenDipperSwipeZone>().isFinished = false;
        boyToiletSprite.enabled = true;

        girlDiapper.GetComponent<Animator>().Play("Open");
        girlDiapper.SetActive(false);
        girlDiapper.GetComponent<KindergartenDipperSwipeZone>().isFinished = false;
        girlToiletSprite.enabled = true;

    }

}
