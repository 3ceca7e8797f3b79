/*
 * Swipe zone on an open diaper. A completed drag closes the diaper, makes the baby smile, marks
 * the zone finished and asks the room controller to check the diapers.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class KindergartenDipperSwipeZone : ActionZoneDrag
{

    public KindergartenRoomController controller;
	public Animator babyAnimator;
	private bool isFirstTime = true;

	public override void DoAction()
	{
		base.DoAction ();
		isFirstTime = false;
		GetComponent<Animator> ().Play ("Close");
		babyAnimator.Play ("Common_sonreir");
		isFinished = true;
        controller.checkDiapper();
	}

}
