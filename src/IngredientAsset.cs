using UnityEngine;

/// <summary>
/// Area of use 1: Content of meal specs
/// </summary>
public class IngredientAsset : ToolConfigStatic
{
}
