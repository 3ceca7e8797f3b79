/*
 * Extension methods wrap MiniJSON, encoding collections to JSON text and decoding JSON strings to
 * an ArrayList or Hashtable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Extensions to call MiniJSON native functionality on higher-order classes
public static class MiniJsonExtensions
{
	public static string toJson( this Hashtable obj )
	{
		return MiniJSON.jsonEncode( obj );
	}

	public static string toJson( this Dictionary<string,string> obj )
	{
		return MiniJSON.jsonEncode( obj );
	}

	public static ArrayList arrayListFromJson( this string json )
	{
		// The as cast yields null, not an exception, when the decoded root is some other type.
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}

	public static Hashtable hashtableFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}
}
