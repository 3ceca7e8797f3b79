/// <summary>
/// Material data of an item shown by an image (base of MakeUpSecondaryData); it adds no member of its own.
/// </summary>
public class AutoDataMaterialFromImage : DataMaterial
{
}
