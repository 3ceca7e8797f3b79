/*
 * Iron zone that erases a mask texture. Entering enables the tool's optional effect and plays
 * "Use"; a drop remembers the tool and starts the audio sequence; leaving returns the tool to
 * "Idle" and stops the audio. When the mask painter reports completion, the zone fades out and
 * flags itself and the scene finished. It also releases the remembered tool and disables that
 * tool's animator.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZoneIron: ActionZoneCollision {
	public TexturePainter mask;
	private BabyShopActionObjectTool _actionObject;
	public BabyShopScene scene;
    public PlayAudioGroupSequence sequence;
	public override void Start()
	{
		mask.OnCompleted += OnEraseFinish;
		base.Start();
	}

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
	    // Kept so OnEraseFinish can release the tool; null when the object is not a
	    // BabyShopActionObjectTool.
	    _actionObject = actionObject as BabyShopActionObjectTool;
        sequence.PlayAudio();
    }

	protected override void OnCollisionEnterHandler(ActionObject actionObject)
	{
		base.OnCollisionEnterHandler(actionObject);
		// The effect renderer is optional.
		if(actionObject.gameObject.GetComponent<BabyShopActionObjectTool>().efect!=null)
		{
			actionObject.gameObject.GetComponent<BabyShopActionObjectTool>().efect.enabled=true;
		}
		actionObject.gameObject.GetComponent<BabyShopActionObjectTool>().toolAnim.enabled=true;
		actionObject.gameObject.GetComponent<BabyShopActionObjectTool>().toolAnim.Play ("Use");
	}

	protected override void OnCollisionExitHandler(ActionObject actionObject)
	{
		base.OnCollisionExitHandler(actionObject);
		if (actionObject.gameObject.GetComponent<BabyShopActionObjectTool> ().toolAnim != null) {
			actionObject.gameObject.GetComponent<BabyShopActionObjectTool>().toolAnim.Play ("Idle");
		}
		sequence.StopAudio();
	}

	public void OnEraseFinish()
	{
		PlayParticles();
		Animator colorAnim = GetComponent<Animator>();
		isFinished=true;
		colorAnim.Play ("FadeOut");
		scene.actionZoneFinish = true;
		if (_actionObject != null) {
			// Calls the tool's OnMouseUp directly, as if the press had ended when erasing
			// completed.
			_actionObject.OnMouseUp();
			_actionObject.gameObject.GetComponent<BabyShopActionObjectTool>().toolAnim.enabled=false;
		}
        sequence.StopAudio();
	}

	public void PlayParticles(){
		GetComponent<ParticlesController>().Play();
	}

	public void OnDestroy()
	{
		mask.OnCompleted -= OnEraseFinish;
	}
}
