/// <summary>
/// Image format in which IOUtilsTexture.SaveTexture writes a texture.
/// </summary>
public enum TextureEncoding
{
	PNG,
	JPG
}
