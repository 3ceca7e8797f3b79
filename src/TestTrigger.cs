/*
 * Plays help while a key is held and stops it on release; the key is Space by default.
 */
using UnityEngine;

public class TestTrigger : BasicHelpTrigger 
{
	public KeyCode key = KeyCode.Space;

	bool playing = false;

	void Update ()
	{
		if (playing == false && Input.GetKeyDown (key)) 
		{
			PlayHelpItems ();
			playing = true;
		}

		if (playing == true && Input.GetKeyUp (key)) 
		{
			StopHelpItems ();
			playing = false;
		}
	}
}
