/*
 * Holds the girl's blood pressure object and the main zone controller.
 */
using UnityEngine;

public class PharmacyDeactivateBloodPressureInGirl : MonoBehaviour
{
	public GameObject BloodPressureObject;
	public PharmacyMainZoneController controller;
}
