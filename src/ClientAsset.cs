using UnityEngine;

/// <summary>
/// It contains the info to customize a client/mommy
/// </summary>
public class ClientAsset : ScriptableObject
{
    /// <summary>
    /// Prefab instantiated under a table placeholder when this client sits down.
    /// </summary>
    [RedNull]
    public ClientView clientView;

    /// <summary>
    /// Matched against the selected config id by CateringSetup.GetClientAsset.
    /// </summary>
    [RedNull]
    public string id = string.Empty;
}
