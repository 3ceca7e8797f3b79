/*
 * Assigns each install a persistent A/B test group. The group is read from the PersistenceManager
 * key `AB_TYPE`, or drawn at random and saved the first time it is asked for. Every later call,
 * including after a restart, returns the same group. GetABTypeSuffix turns the group into a string
 * suffix for building names.
 */
using UnityEngine;
using System;
using com.CYNORIX.GameManagerFramework;

public static class ABTestManager
{
	static readonly string ABTEST_TYPE = "AB_TYPE";
	static readonly string AB_SUFFIX_A = "_A";
	static readonly string AB_SUFFIX_B = "_B";

	static private ABType GenerateRandomABType()
	{
		// The max of this int overload is exclusive, so rnd is 0 or 1, and that number is cast
		// straight to ABType.
		int rnd = UnityEngine.Random.Range(0, 2);
		return (ABType) rnd;
	}

	/// <summary>
	/// Only checks for the key and does not create it, so calling this never assigns a group.
	/// </summary>
	static public bool IsABTypeSet()
	{
		if(PersistenceManager.ExistKey(ABTEST_TYPE))
		{
			return true;
		}
		return false;
	}

	static public ABType GetABType()
	{
		ABType type;
		if(PersistenceManager.ExistKey(ABTEST_TYPE))
		{
			type = (ABType) PersistenceManager.GetInt(ABTEST_TYPE);
			Debug.Log(string.Format("[ABTestManager] Read ABType {0}", type.ToString()));
		}
		else
		{
			// The first call draws and saves a group, so every later call takes the read branch.
			type = GenerateRandomABType();
			PersistenceManager.SaveInt(ABTEST_TYPE, (int) type);
			Debug.Log(string.Format("[ABTestManager] Generated ABType {0}", type.ToString()));
		}
		return type;
	}

	static public string GetABTypeSuffix()
	{
        ABType type = GetABType();
        if (type == ABType.A)
        {
            return AB_SUFFIX_A;
        }
        else if (type == ABType.B)
        {
            return AB_SUFFIX_B;
        }
        else
        {
            // Reached only if a stored int casts to neither A nor B; callers then get an empty
            // suffix.
            Debug.LogWarning(string.Format("[ABTestManager] Something is wrong!! {0} ABType does not exists", type.ToString()));
            return string.Empty;
        }
	}
}
