/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class HideGameObjectAndroid : MonoBehaviour {

	void Start () {
		
		gameObject.SetActive( false);
	}
}
