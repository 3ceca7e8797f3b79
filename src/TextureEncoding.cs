public enum TextureEncoding
{
	PNG,
	JPG
}
