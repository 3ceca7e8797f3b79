/*
 * Inspector-only component holding a free-text title and note.
 */
using UnityEngine;

[AddComponentMenu("Note/Add Note")]
public class Note : MonoBehaviour {
	
	public string title = "Note title";
	public string note = "Your note here!";
}
