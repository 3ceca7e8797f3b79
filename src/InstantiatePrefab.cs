/*
 * Spawns a configured prefab on demand as a child of a placeholder or of this object, at a fixed
 * local offset.
 */
using UnityEngine;

public class InstantiatePrefab : MonoBehaviour {

	[RedNull]
	public GameObject prefab;

	public Transform placeholder;

	public Vector3 offset;

	public void DoInstantiate() {

		Transform tra = transform;

		if ( prefab == null ) {
			
			Debug.LogWarning( string.Format("[InstantiatePrefab] {0} prefab == NULL", gameObject.name) );
			return;
		}
		
		// Spawned at the world origin; the position is replaced by the local offset after
		// parenting.
		GameObject holderObject = Instantiate( prefab, Vector3.zero, Quaternion.identity ) as GameObject;
		
		if ( placeholder != null ) {

			tra = placeholder;
		}
			
		if ( holderObject != null )	{
			
			// worldPositionStays keeps the identity world rotation, so the child's local rotation
			// cancels the parent's; scale and position are then set in local space.
			holderObject.transform.SetParent( tra, true );
			holderObject.transform.localScale = Vector3.one;
			holderObject.transform.localPosition = offset;
		}
	}

}
