/*
 * Stores flags and values under string keys in two places: an in-memory dictionary that lasts only
 * while the process runs, and Unity PlayerPrefs, which persist between launches. Getters do not
 * fail on a missing key; they return false, 0, 0.0 or an empty string instead.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PersistenceManager  {
	
	public static readonly string HOME_FIRST_EXEC = "HOME_FIRST_EXEC";


	////
	/// INIT
	///

	static Dictionary<string, bool> _execPersistence;

	private static void InitializeExecPersistence() {

		if (_execPersistence == null)
		{
			_execPersistence = new Dictionary<string, bool>();
		}
	}

	/// <summary>
	/// Before the first SaveExecBool the dictionary is null, so every key reads as absent.
	/// </summary>
	public static bool ExistExecKey( string key ) {

		if ( _execPersistence != null ) {

			return _execPersistence.ContainsKey( key );
		}

		return false;
	}

	public static void SaveExecBool( string key, bool value ) {
		
		if (_execPersistence == null)
		{
			// The dictionary is created lazily on the first save.
			InitializeExecPersistence();
		}
		
		if ( _execPersistence.ContainsKey( key ) ) {
			
			_execPersistence[ key ] = value;
		}
		else {
			
			_execPersistence.Add( key, value );
		}
	}

	public static bool GetExecBool( string key ) {

		if ( ( _execPersistence != null ) && ( _execPersistence.ContainsKey( key ) ) )
		{
			return _execPersistence[ key ];
		}
		
		return false;
	}


	////
	/// GENERAL!!
	///

	// Exist Key?
	public static bool ExistKey( string key ) {
		
		return PlayerPrefs.HasKey( key );
	}
	
	
	// String
	public static void SaveString( string key, string value ) {
		
		PlayerPrefs.SetString( key, value );
	}
	
	public static string GetString( string key ) {
		
		string value = string.Empty;
		
		if ( ExistKey( key ) ) {
			
			value = PlayerPrefs.GetString( key );
		}
		
		return value;
	}
	
	
	// Bool
	public static void SaveBool( string key, bool value ) {
		
		// Bools are kept as the ints 1 or 0 because PlayerPrefs has no bool type.
		int intValue = 0;
		
		if ( value ) {
			
			intValue = 1;
		}
		
		SaveInt( key, intValue );
	}
	
	public static bool GetBool( string key ) {
		
		bool value = false;
		
		// Only exactly 1 reads as true, so any other int stored under the key reads as false.
		if ( ExistKey( key ) && ( GetInt(key) == 1) ) {
			
			value = true;
		}
		
		return value;
	}
	
	// INT
	public static int GetInt( string key ) {
		
		int value = 0;
		
		if ( ExistKey( key ) ) {
			
			value = PlayerPrefs.GetInt( key );
		}
		
		return value;
	}
	
	public static void SaveInt( string key, int value ) {
		
		PlayerPrefs.SetInt( key, value );
	}
	
	// Float
	public static void SaveFloat( string key, float value ) {
		
		PlayerPrefs.SetFloat( key, value );
	}
	
	public static float GetFloat( string key ) {
		
		float value = 0.0f;
		
		if ( ExistKey( key ) ) {
			
			value = PlayerPrefs.GetFloat( key );
		}
		
		return value;
	}
	
	// Clear
	public static void RemoveAllKeys() {

		// Clears every PlayerPrefs key, including ones written outside this class; the in-memory
		// flags are untouched.
		PlayerPrefs.DeleteAll();
	}
	
	public static void RemoveKey( string key ) {
		
		if ( ExistKey( key ) ) {
			
			PlayerPrefs.DeleteKey( key );
		}
	}
}
