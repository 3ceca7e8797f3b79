using UnityEngine;

/// <summary>
/// Catering scene: its states seat the clients, serve them and finish; the objects they use are in the setup.
/// </summary>
public class CateringScene : AppScene
{
	[RedNull]
	public CateringSetup setup;

	// Parent of the puzzle and recipe pop-ups opened when a meal is delivered.
	[RedNull]
	public Transform popupPlaceholder;
}
