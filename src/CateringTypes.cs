using UnityEngine.Events;

/// <summary>
/// State of a catering client (table, mommy or baby); the ids of the client state machines.
/// </summary>
public enum ClientState
{
	IDLE,
	WAITING,
	ANGRY,
	EATING,
	HAPPY
}

// Which client of a table a meal is for.
public enum ClientType
{
	MOMMY,
	BABY
}

// Raised with the client that received an item.
[System.Serializable]
public class ClientControllerEvent : UnityEvent<ClientController> {}
