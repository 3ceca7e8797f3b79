using UnityEngine;

/// <summary>
/// Drop zone of a client (a table): an allowed item dropped on it is handed to the client.
/// </summary>
public class ClientActionZone : ActionZoneCollision
{
	[RedNull]
	public ClientController client;

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		client.HandleItemReceived();
	}
}
