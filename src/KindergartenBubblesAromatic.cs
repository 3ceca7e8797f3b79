/*
 * A tap plays the Explote state on this object's Animator.
 */
using UnityEngine;

public class KindergartenBubblesAromatic : MonoBehaviour {


	public void OnTap()
	{
		GetComponent<Animator>().Play("Explote");
	}
}
