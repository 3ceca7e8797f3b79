/*
 * Keeps its GameObject alive across scene loads once the component is enabled.
 */
using UnityEngine;

namespace com.CYNORIX.GameManagerFramework {
	public class DontDestroyOnLoadGameObject : MonoBehaviour {
		void OnEnable () {
			DontDestroyOnLoad(gameObject);
		}
	}
}
