/*
 * Downloads images with WWW in coroutines and returns each one to a callback as a Texture2D, or as
 * null with the error flag set. LoadTexture and GetTexture do the same thing; GetTextureForButton
 * also passes the given GameObject back. Stop cancels all pending downloads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class RemoteTextureManager : SingletonGameObject<RemoteTextureManager>
{
	public delegate void loadedTexture(Texture2D texture, bool isError);
	public delegate void loadedTextureForButton(Texture2D texture, bool isError, GameObject button);

	private string _path;

	public override void Initialize ()
	{
	}

	public void LoadTexture(string path, loadedTexture callback)
	{ 
		_path = path;
		// This string overload of StartCoroutine passes the callback as the coroutine's only
		// argument.
		StartCoroutine("LoadTex", callback);
	}

	public void GetTexture(string path, loadedTexture callback)
	{
		_path = path;		
		StartCoroutine("LoadTex", callback);
	}

	public void GetTextureForButton(string path, loadedTextureForButton callback, GameObject button)
	{
		_path = path;		
		StartCoroutine(LoadTexForButton(callback, button));
	}

	IEnumerator LoadTex(loadedTexture callback)
	{
		// _path is read before the first yield, which runs inside the StartCoroutine call, so a
		// later call that overwrites _path does not change this request.
		WWW www = new WWW(_path); 			
		yield return www; 
		
		if (!string.IsNullOrEmpty(www.error)) 
		{
			callback(null, true);
			Debug.Log("Load TExError: " + www.error);
		}
		else
		{
			Debug.Log("Load TEx2 " + _path);
			Texture2D texture = null;

			// LoadImageIntoTexture replaces the 512x512 placeholder with the downloaded image at
			// that image's own size.
			texture = new Texture2D(512, 512, TextureFormat.ARGB32, false);
			texture.filterMode = FilterMode.Trilinear;
			texture.wrapMode = TextureWrapMode.Clamp;
			www.LoadImageIntoTexture(texture);


			// texture was just constructed, so this branch cannot be taken.
			if (texture == null)
			{
				Debug.Log("Can't find texture");
				callback(null, true);
			}
			else
			{
				Debug.Log("Find texture");
			}

			texture.Apply();
			callback (texture, false);
		}
		// The request is disposed on both the error and success paths.
		www.Dispose();
	}

	IEnumerator LoadTexForButton(loadedTextureForButton callback, GameObject button)
	{
		WWW www = new WWW(_path); 			
		yield return www; 
		
		if (!string.IsNullOrEmpty(www.error)) 
		{
			callback(null, true, button);
			Debug.Log("Load TExError: " + www.error);
		}
		else
		{
			Texture2D texture = null;
			// Unlike LoadTex, this sets no filter or wrap mode, so the Texture2D defaults apply.
			texture = new Texture2D(512, 512, TextureFormat.ARGB32, false);
			www.LoadImageIntoTexture(texture);
			if (texture == null)
			{
				Debug.Log("Can't find texture");
				callback(null, true, button);
			}
			else
			{
				Debug.Log("Find texture");
			}
			texture.Apply();
			callback (texture, false, button);
		}
		www.Dispose();
	}
	
	public void Stop()
	{
		// This stops every coroutine on this object, so pending downloads never invoke their
		// callbacks.
		StopAllCoroutines();
	}
}
