using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject utils. 
/// </summary>
public class GameObjectUtils {


	/// <summary>
	/// Finds the game objects name in child and subchilds
	/// </summary>
	/// <returns>The game objects name in child.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="gameObjectName">Game object name.</param>
	public static List<GameObject> FindGameObjectsNameInChild( Transform parent, string gameObjectName ) {

		// Returns null for bad input but an empty list when nothing matches.
		if ( ( parent == null ) || ( string.IsNullOrEmpty(gameObjectName) ) ) return null;

		List<GameObject> allFinds = new List<GameObject>();

		// Passing true also returns inactive objects, and the parent itself is included in the
		// result.
		Transform[] childTransforms = parent.GetComponentsInChildren<Transform>( true ); // GETS subchilds compilled

		if ( childTransforms != null ) {

			foreach ( Transform childTra in childTransforms ) {

				if ( childTra.gameObject.name == gameObjectName ) {

					allFinds.Add( childTra.gameObject );
				}
			}
		}

		return allFinds;
	}

}
