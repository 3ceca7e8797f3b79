using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Loads remote images. A copy is saved on the device with the version it was downloaded for; while the requested
/// version matches, the saved copy is used, otherwise the image is downloaded again (the saved copy serves when that fails).
/// </summary>
public class Texture2DLoaderManager : SingletonGameObject<Texture2DLoaderManager>
{
	public delegate void OnDownloadTextureFinished(bool isError, Texture2D texture);

	private const string VERSION_KEY = "TEXTURE_VERSION_";

	public void GetTexture(string url, string version, OnDownloadTextureFinished callback)
	{
		string key = VERSION_KEY + url;
		bool sameVersion = PersistenceManager.ExistKey(key) && PersistenceManager.GetString(key) == version;
		TextureRequest request = new TextureRequest();
		request.key = key;
		request.version = version;
		request.callback = callback;
		StartCoroutine(FileDownloader.DownloadTexture(url, request.HandleDownload, sameVersion));
	}

	// One requested image: a copy newly downloaded from the server is saved with its version, then the caller gets the texture.
	class TextureRequest
	{
		public string key;
		public string version;
		public OnDownloadTextureFinished callback;

		public void HandleDownload(bool error, string fileName, string response, Texture2D texture, bool readedFromServer)
		{
			if (!error && readedFromServer)
			{
				PersistenceManager.SaveString(key, version);
			}
			callback(error, texture);
		}
	}
}
