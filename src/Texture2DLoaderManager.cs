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
		StartCoroutine(FileDownloader.DownloadTexture(url, (error, fileName, response, texture, readedFromServer) =>
		{
			if (!error && readedFromServer)
			{
				PersistenceManager.SaveString(key, version);
			}
			callback(error, texture);
		}, sameVersion));
	}
}
