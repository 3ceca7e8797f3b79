using UnityEngine;

/// <summary>
/// Camera that renders the screenshot layers into a texture of the given size.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ScreenShotCameraController : MonoBehaviour
{
	public int width = 1024;
	public int height = 768;

	public Texture2D TakeScreenShot()
	{
		Camera cam = GetComponent<Camera>();
		RenderTexture rt = RenderTexture.GetTemporary(width, height, 24);
		cam.targetTexture = rt;
		cam.Render();

		RenderTexture previous = RenderTexture.active;
		RenderTexture.active = rt;
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();

		RenderTexture.active = previous;
		cam.targetTexture = null;
		RenderTexture.ReleaseTemporary(rt);
		return texture;
	}
}
