/*
 * Saves a Texture2D as PNG or JPG bytes through IOUtils, and loads such a file back into a new
 * texture.
 */
using UnityEngine;

public static class IOUtilsTexture  {

	public static bool SaveTexture( Texture2D texture, string texturePath, TextureEncoding encoding = TextureEncoding.PNG ) {

		byte[] bytes = null;

		if ( encoding == TextureEncoding.PNG ) {
			
			bytes = texture.EncodeToPNG();
			
		}
		else if ( encoding == TextureEncoding.JPG ) {
			
			bytes = texture.EncodeToJPG();
			
		}
		else {
			
			Debug.LogWarning("fn:TextureManager.SaveTexture Invalid encoding " + encoding.ToString() + " - using PNG");
			
			bytes = texture.EncodeToPNG();
		}

		return IOUtils.WriteFile( texturePath, bytes );
	}

	public static bool ReadTexture( string texturePath, out Texture2D texture ) {

		IOUtils.ReadBinaryFile( texturePath );

		byte[] data = IOUtils.ReadBinaryFile( texturePath );

		if ( data == null ) {

			texture = null;

			return false;
		}
		
		// The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
		texture = new Texture2D( 2, 2, TextureFormat.ARGB32, false );
		texture.filterMode = FilterMode.Trilinear;
		texture.wrapMode = TextureWrapMode.Clamp;

		// Returns LoadImage's result, so bytes that cannot be decoded give false.
		return texture.LoadImage( data );
	}
}
