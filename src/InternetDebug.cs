/*
 * Debug helper: each press of Space spawns a new InternetChecker prefab under this object and logs
 * the result it reports.
 */
using UnityEngine;

public class InternetDebug : CustomMono {

	public GameObject internetCheckerPrefab;

	InternetChecker _internetChecker;
	
	void Update () {
		
		if ( Input.GetKeyDown( KeyCode.Space ) ) {

			GameObject go = Instantiate(internetCheckerPrefab, Vector3.zero, Quaternion.identity) as GameObject;

			if ( go != null ) {

				go.transform.SetParent( _transform, true );
				
				InternetChecker ic = go.transform.GetComponentInChildren<InternetChecker>();

				if ( ic != null ) {

					// Subscribing right after Instantiate happens before the new checker's Start,
					// which is where an automatic check begins.
					ic.OnInternetCheckerDone += OnInternetCheckerDone;
				}
			}

		}
	}

	public void OnInternetCheckerDone( bool isInternet ) {
		
		if ( isInternet ) {

			Debug.Log( "[InternetDebug] Internet!!" );
		}
		else {

			Debug.Log( "[InternetDebugs] No Internet!!" );
		}
	}

}
