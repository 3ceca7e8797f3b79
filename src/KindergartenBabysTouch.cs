/*
 * Passes a tap on a baby, tagged girl or boy, to the shared animator controller.
 */
using UnityEngine;


	public class KindergartenBabysTouch : MonoBehaviour {

	public enum babyType{
		GIRL,
		BOY
	}

		public babyType type;

		public KindergartenBabyAnimatorsControllers controller;

	 

		public void OnTap()
		{
			controller.RandomAnimationOnTouch(type);
		}
}
