using UnityEngine;

/// <summary>
/// Objetos que iran en la escena de Hall of Fame
/// </summary>
public class HallOfFameFameObjectData : DataBase
{
    public string description;
    /// <summary>
    /// Overwritten at setup with the price from the game config.
    /// </summary>
    public int    prize;
    public GameObject prefab;
    public bool   purchased;
    /// <summary>
    /// Copied to the purchase popup by SetData.
    /// </summary>
    public float xOffSet;
    public float yOffSet;
}
