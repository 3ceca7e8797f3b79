using UnityEngine;
/// <summary>
/// Area of use 1: Content of client order
/// :Area of use 2: Content inventory
/// :Area of use 3: Content of recipe spec
/// </summary>
public class MealAsset : ToolConfigStatic
{
    public ClientType clientType;
    [Header( "Meal Prefab for Table" )]
    [RedNull]
    public GameObject mealPrefab;

    /// <summary>
    /// Local rotation and scale applied when this meal is shown on a table as a request.
    /// </summary>
    public Vector3 requestLocalRotation = Vector3.zero;
    public Vector3 requestLocalScale = Vector3.one;
}
