/*
 * Fetches a text file or an image from a URL inside a Unity coroutine, and keeps a copy under
 * Application.persistentDataPath as a fallback cache. Each download can try the cache first.
 * Otherwise it polls a WWW request every frame until the request finishes or ten seconds of frame
 * time pass. A successful result is then saved to the cache, and on failure the cache is read
 * again. Results reach the caller only through the delegate; the enumerator itself yields nothing
 * but null.
 */
using System.Collections;
using UnityEngine;

public static class FileDownloader  {

	/// <summary>
	/// Measured by summing Time.deltaTime each frame, so it follows scaled game time rather than
	/// wall-clock time.
	/// </summary>
	private const float TIME_OUT = 10f;	// 10 seconds TIMEOUT

	/// <summary>
	/// Sent as the response when every path ends with no text or no texture.
	/// </summary>
	private const string ERROR_EMPTY_RESPONSE = "EMPTY_RESPONSE";
	/// <summary>
	/// Sent when the root path or file name is empty; no request is made in that case.
	/// </summary>
	private const string ERROR_EMPTY_REQUEST = "EMPTY_REQUEST";

	/// <summary>
	/// readedFromServer is false whenever the cache supplied the result, and true after a network
	/// attempt that was not replaced by a cache read.
	/// </summary>
	public delegate void OnDownloadFileFinished( bool error, string fileName, string response, bool readedFromServer );
	public delegate void OnDownloadTextureFinished( bool error, string fileName, string response, Texture2D texture, bool readedFromServer );

	/*
	 *	Read File full URL
	 *	
	 *	readFromLocalBeforeServer: Read from local before trow the URL
	 *	saveInLocalAfterDownloadFromServer: Save the response in local
	 *	readFromLocalIfError: Read from local if we have an error downloading the URL
	 */
	public static IEnumerator DownloadFile( string fullPath, OnDownloadFileFinished callback,
	                                       bool readFromLocalBeforeServer = false, bool saveInLocalAfterDownloadFromServer = true, bool readFromLocalIfError = true)
	{
		string rootPath = PathUtils.GetUrlPath( fullPath );
		string fileName = PathUtils.GetFileName( fullPath );
		return DownloadFile( rootPath, fileName, callback, 
		                    readFromLocalBeforeServer, saveInLocalAfterDownloadFromServer, readFromLocalIfError );
	}

	/// <summary>
	/// Must be run through StartCoroutine, since it yields once per frame while the request is
	/// pending.
	/// </summary>
	public static IEnumerator DownloadFile( string rootPath, string fileName, OnDownloadFileFinished callback,
	                                       bool readFromLocalBeforeServer = false, bool saveInLocalAfterDownloadFromServer = true, bool readFromLocalIfError = true)
	{
		if ( ( !string.IsNullOrEmpty(rootPath) ) && ( !string.IsNullOrEmpty(fileName) ) && ( callback != null ) ) {

			string response = string.Empty;
			bool error = false;
			bool readedFromServer = false;

			// 1 - Read from Local if readFromLocalBeforeServer
			if ( readFromLocalBeforeServer )
			{
				// ReadFileLocal gives an empty string for a missing file, which sends the code on
				// to the server.
				response = ReadFileLocalHashed( rootPath, fileName );
				readedFromServer = false;
			}

			// 2 - If not readed from local, read from server
			if ( string.IsNullOrEmpty(response) ) {

				string path = PathUtils.CombineUrl( rootPath, fileName );

				// The file-time tick count makes the request URL different on each call, so HTTP
				// caches along the way see a new address every time.
				string url = string.Format( "{0}?NoCache={1}", path, System.DateTime.Now.ToFileTime() );
				
				WWW www = new WWW( url );
				
				float elapsedTime = 0.0f;
				
				while ( ( !www.isDone ) ) {
					
					// Frame time adds up here; after more than TIME_OUT seconds the loop stops
					// waiting, though the request may still be running.
					elapsedTime += Time.deltaTime;
					
					if ( elapsedTime > TIME_OUT ) {
						
						break;
					}

					yield return null;
				}

				if ( ( !www.isDone ) || ( !string.IsNullOrEmpty(www.error) ) ) {
					// Error

					Debug.LogWarning( string.Format("[FileDownloader] {0}", www.error) );

					error = true;
					response = www.error;
				}
				else {
					error = false;
					response = www.text;
				}
				
				www.Dispose();


				readedFromServer = true;
			}

			
			// If !error save response in local
			
			if ( ( !error ) && ( !string.IsNullOrEmpty(response) ) ) {
				
				// Also reached after a cache hit in step 1, which writes the same text back to the
				// cache.
				if ( saveInLocalAfterDownloadFromServer )
				{
					WriteFileLocalHashed( rootPath, fileName, response );
				}
					
			}
			else if ( readFromLocalIfError ) {

				// If error read from local
				
				response = ReadFileLocalHashed( rootPath, fileName );
				// Cleared even if the cache is empty; the check below sets the error again in that
				// case.
				error = false;
				readedFromServer = false;
				
			}

			if ( string.IsNullOrEmpty(response) ) {

				error = true;
				response = ERROR_EMPTY_RESPONSE;
			}

			// Called once per valid request, after every fallback has been tried.
			callback( error, fileName, response, readedFromServer );

		} else {

			if ( callback != null ) {

				// No yield comes before this call, so it runs as soon as the enumerator is first
				// advanced.
				callback( true, fileName, ERROR_EMPTY_REQUEST, false );
			}
		}

	}



	public static IEnumerator DownloadTexture( string fullPath, OnDownloadTextureFinished callback,
	                                        bool readFromLocalBeforeServer = false, bool saveInLocalAfterDownloadFromServer = true, bool readFromLocalIfError = true)
	{
		string rootPath = PathUtils.GetUrlPath( fullPath );
		string fileName = PathUtils.GetFileName( fullPath );
		return DownloadTexture( rootPath, fileName, callback, 
		                     readFromLocalBeforeServer, saveInLocalAfterDownloadFromServer, readFromLocalIfError );
	}

	/// <summary>
	/// Same flow as DownloadFile, but success is judged by a non-null texture, and the cache holds
	/// a PNG re-encoding of the image rather than the downloaded bytes.
	/// </summary>
	public static IEnumerator DownloadTexture( string rootPath, string fileName, OnDownloadTextureFinished callback,
		                                     bool readFromLocalBeforeServer = false, bool saveInLocalAfterDownloadFromServer = true, bool readFromLocalIfError = true)
	{
		if ( ( !string.IsNullOrEmpty(rootPath) ) && ( !string.IsNullOrEmpty(fileName) ) && ( callback != null ) ) {

			Texture2D texture = null;
			string response = string.Empty;
			bool error = false;
			bool readedFromServer = false;

			// 1 - Read from Local if readFromLocalBeforeServer
			if ( readFromLocalBeforeServer )
			{
				texture = ReadTextureLocalHashed( rootPath, fileName );
				readedFromServer = false;
			}

			// 2 - If not readed from local, read from server
			if ( texture == null ) {

				string path = PathUtils.CombineUrl( rootPath, fileName );

				string url = string.Format( "{0}?NoCache={1}", path, System.DateTime.Now.ToFileTime() );

				WWW www = new WWW( url );

				float elapsedTime = 0.0f;
				
				while ( ( !www.isDone ) ) {
					
					elapsedTime += Time.deltaTime;
					
					if ( elapsedTime > TIME_OUT ) {
						
						break;
					}

					yield return null;
				}

				if ( ( !www.isDone ) || ( !string.IsNullOrEmpty(www.error) ) ) {
					// Error

					Debug.LogWarning( string.Format("[FileDownloader] {0}", www.error) );

					error = true;
					response = www.error;
				}
				else {
					error = false;
					// The raw text is kept only to be handed to the callback; the texture is built
					// next, before Dispose releases the request.
					response = www.text;

					// GENERATE TEXTURE
					texture = GenerateTextureFromWWW( www );
				}

				www.Dispose();


				readedFromServer = true;
			}


			// If !error save response in local

			if ( ( !error ) && ( texture != null ) ) {

				if ( saveInLocalAfterDownloadFromServer )
				{
					WriteTextureLocalHashed( rootPath, fileName, texture );
				}
				
			}
			else if ( readFromLocalIfError ) {
				
				// If error read from local
				
				texture = ReadTextureLocalHashed( rootPath, fileName );
				error = false;
				readedFromServer = false;
				
			}
			
			// After a cache hit or a download the response string may still be empty; only a
			// missing texture counts as failure here.
			if ( texture == null ) {
				
				error = true;
				response = ERROR_EMPTY_RESPONSE;
			}

			callback( error, fileName, response, texture, readedFromServer );

		} else {
			
			if ( callback != null ) {
				
				callback( true, fileName, ERROR_EMPTY_REQUEST, null, false );
			}
		}
	}


	/*
	 * Write and read file on local IOS_android - NOT HASHED
	 */
	public static void WriteFileLocal( string fileName, string response )
	{
		string path = IOUtils.CombinePath( Application.persistentDataPath, fileName );

		IOUtils.WriteFile( path, response );
	}

	public static string ReadFileLocal( string fileName ) {

		string response = null;

		string path = IOUtils.CombinePath( Application.persistentDataPath, fileName );
		// On a missing file, response becomes an empty string rather than null, and only a warning
		// is logged.
		bool readed = IOUtils.ReadTextFile( path, out response );

		if ( !readed ) {
			
			Debug.LogWarning( "[FileDownloader] Can't read local file: " + fileName );
		}

		return response;
	}


	/*
	 * Write and read texture on local IOS_android - NOT HASHED
	 */
	public static void WriteTextureLocal( string fileName, Texture2D texture )
	{
		string path = IOUtils.CombinePath( Application.persistentDataPath, fileName );

		IOUtilsTexture.SaveTexture( texture, path, TextureEncoding.PNG );
	}
	
	public static Texture2D ReadTextureLocal( string fileName ) {
		
		Texture2D texture = null;
		
		string path = IOUtils.CombinePath( Application.persistentDataPath, fileName );
		
		bool readed = IOUtilsTexture.ReadTexture( path, out texture );
		
		if ( !readed ) {
			
			Debug.LogWarning( "[FileDownloader] Can't read local file: " + fileName );
		}
		
		return texture;
	}



	//
	// PRIVATE
	//

	private static Texture2D GenerateTextureFromWWW( WWW www ) {

		Texture2D source = ( www != null ) ? www.texture : null;

		if ( source != null ) {

			// The copy is ARGB32 without mipmaps, with trilinear filtering and clamped edges.
			Texture2D tex = new Texture2D( source.width, source.height, TextureFormat.ARGB32, false );
			tex.filterMode = FilterMode.Trilinear;
			tex.wrapMode = TextureWrapMode.Clamp;
			
			www.LoadImageIntoTexture( tex );
			tex.Apply(false);

			UnityEngine.Object.Destroy( source );

			return tex;
		}

		return null;
	}


	// Hashed Local
	private static string GetHashFromPath( string path ) {

		if (string.IsNullOrEmpty(path))return string.Empty;
		// A fixed character hash: string.GetHashCode changes with every process on .NET, so cached
		// names would not match after a restart. Mathf.Abs(int.MinValue) stays negative, giving a '-'
		// prefix.
		int hash = 0;
		foreach (char c in path)
		{
			// int arithmetic wraps on overflow, so long paths still give a value; for "ab" the
			// hash is 97*31+98 = 3105.
			hash = hash * 31 + c;
		}
		return Mathf.Abs(hash).ToString();
	}

	private static string GetHashedFileName( string path, string fileName ) {
		
		// Example: root path "ab" and file "x.png" give the cache name "3105_x.png"; an empty path
		// gives "_x.png".
		return GetHashFromPath(path) + "_" + fileName;
	}

	// Write txt in Local HASHED
	private static void WriteFileLocalHashed( string path, string fileName, string response ) {

		WriteFileLocal( GetHashedFileName(path, fileName), response );
	}

	// Read txt in Local HASHED
	private static string ReadFileLocalHashed( string path, string fileName ) {
		
		return ReadFileLocal( GetHashedFileName(path, fileName) );
	}

	// Write texture in Local HASHED
	private static void WriteTextureLocalHashed( string path, string fileName, Texture2D texture ) {
		
		WriteTextureLocal( GetHashedFileName(path, fileName), texture );
	}
	
	// Read texture in Local HASHED
	private static Texture2D ReadTextureLocalHashed( string path, string fileName ) {
		
		return ReadTextureLocal( GetHashedFileName(path, fileName) );
	}
}
