/*
 * Keeps named stopwatches as Time.time start values in a static dictionary shared by every caller.
 * Start records a start time, Get returns the seconds since it or -1 for an unknown id, and End
 * returns the same value and removes the id.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class TimeElapsed
{
    private static Dictionary<string, float> timeDict = new Dictionary<string, float>();
    
    public static void Start(string timerId, bool replaceTimer = false)
    {
        //  Check id dict
        if (timeDict.ContainsKey(timerId)) 
        {
        	// Without replaceTimer, an existing timer keeps its original start.
        	if (replaceTimer) 
        	{
        		timeDict.Remove(timerId);
				timeDict.Add(timerId, Time.time);
			}
		} 
		else 
		{
			timeDict.Add(timerId, Time.time);
		}
    }
    
    public static float Get(string timerId)
    {
    	//  Chech if timer exist
        if (!timeDict.ContainsKey(timerId)) 
        {
            return -1;
        }
        
        //  Get elapsed time
        float elapsedValue = Time.time - timeDict[timerId];
        return elapsedValue;
    }
    
    public static float End(string timerId)
    {
    	//  Get elapsed time
        float elapsedValue = Get(timerId);
        if (elapsedValue != -1) 
        {
            //  Remove timer from dict
            timeDict.Remove(timerId);
        }
        
        return elapsedValue;
    }
}
