/// <summary>
/// Skin zone of a puppet (a PuppetSkinZoneConfig key); no value is named in code.
/// </summary>
public enum PuppetSkinZone
{
}

// Hair variant of a girl (a HairVariantConfig key); no value is named in code.
public enum HairVariant
{
}
