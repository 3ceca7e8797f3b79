/*
 * Holds an inspector-set array of objects to colorize and returns that same array.
 */
using UnityEngine;

public class ToolsFacade : MonoBehaviour {
	public GameObject[] objectsToColorize;

	public GameObject[] GetObjectsToColorize(){
		return objectsToColorize;
	}
}
