/*
 * Thermometer tool controller that only adds the screen animator, which
 * PharmacyActionZoneGirlMouth drives through Idle, DoAction and the Finish flag.
 */
using UnityEngine;

public class PharmacyThermometerToolController : PharmacyToolController {

    public Animator screenAnim;
	
}
