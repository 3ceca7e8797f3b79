/*
 * Wraps System.IO file and directory calls, adding checks for null or empty names and creating a
 * file's parent directory on write. Reads signal a missing file by returning null bytes, or false
 * with an empty string, rather than throwing.
 */
using UnityEngine;
using System.Text;
using System.IO;

public static class IOUtils  {

	// IO 

	public static bool ExistFile( string filename ) {

		return File.Exists( filename );
	}
	public static bool ExistDirectory( string path ) {

		return Directory.Exists( path );
	}

	public static string GetDirectoryName( string path ) {

		return Path.GetDirectoryName( path );
	}

	public static string GetFileName( string path ) {

		return Path.GetFileName( path );
	}

	public static void CreateDirectory( string path ) {

		// Empty paths are skipped because Directory.CreateDirectory rejects them.
		if ( ( !string.IsNullOrEmpty(path) ) && ( ! ExistDirectory(path) ) ) {

			Directory.CreateDirectory( path );
		}
	}

	public static bool WriteFile( string filename, byte[] data ) {

		if ( !string.IsNullOrEmpty(filename) ) {

			string path = GetDirectoryName( filename );

			CreateDirectory( path );

			// A file name with no directory part yields an empty directory, which fails this
			// check, so nothing is written and false is returned.
			if ( ExistDirectory( path ) ) {

				File.WriteAllBytes( filename, data );

				return true;
			}
		}

		return false;
	}

	public static bool WriteFile( string filename, string data ) {

		if ( !string.IsNullOrEmpty(filename) ) {

			string path = Path.GetDirectoryName( filename );

			CreateDirectory( path );

			if ( ExistDirectory( path ) ) {

				File.WriteAllText( filename, data );
				
				return true;
			}
		}
		
		return false;
	}

	public static byte[] ReadBinaryFile( string filename ) {

		if ( ( !string.IsNullOrEmpty(filename) ) && ( ExistFile(filename) ) ) {

			byte[] data = File.ReadAllBytes( filename );

			return data;
		}
		
		return null;
	}

	public static bool ReadTextFile( string filename, out string data ) {

		// Set before the check so that a missing file gives callers such as ReadFileLocal an empty
		// string, not null.
		data = string.Empty;

		if ( ( !string.IsNullOrEmpty(filename) ) && ( ExistFile(filename) ) ) {

			// Read as UTF-8, matching the encoding WriteFile uses.
			data = File.ReadAllText( filename, Encoding.UTF8 );

			return true;
		}

		return false;
	}

	public static string CombinePath( string path1, string path2 ) {

		return Path.Combine( path1, path2 );
	}

	public static void DeleteFile( string filename ) {
		
		if (ExistFile (filename)) {
			
			File.Delete( filename );
		}
	}

}
