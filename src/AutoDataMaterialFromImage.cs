// Material data of an item shown by an image (base of MakeUpSecondaryData); it adds no member of its own.
public class AutoDataMaterialFromImage : DataMaterial
{
}
