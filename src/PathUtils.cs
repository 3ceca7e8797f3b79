/*
 * String helpers that split a URL into its directory and file name, join them again, and prefix a
 * protocol scheme.
 */
using UnityEngine;
using System.IO;

public static class PathUtils  {

	public static string AddProtocolPrefix( ProtocolType protocol, string _path)
	{
		string path = _path;
		
		// Protocol values not listed leave the path unchanged.
		switch( protocol )
		{
		case ProtocolType.FILE:
			path = "file://" + path;
			break;
		case ProtocolType.FTP:
			path = "ftp://" + path;
			break;
		case ProtocolType.HTTP:
			path = "http://" + path;
			break;
		case ProtocolType.HTTPS:
			path = "https://" + path;
			break;
		}
		
		return path;
	}

	public static string GetUrlPath( string fullPath ) {

		if ( string.IsNullOrEmpty(fullPath) ) return null;

		return fullPath.Substring( 0, fullPath.LastIndexOf( "/" ) );
	}

	public static string GetFileName( string fullPath ) {
		
		if ( string.IsNullOrEmpty(fullPath) ) return null;
		
		return Path.GetFileName( fullPath );
	}

	public static string CombineUrl( string path1, string path2 ) {

		return path1 + "/" + path2;
	}
}
