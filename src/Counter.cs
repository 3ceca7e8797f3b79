/*
 * Keeps named integer counters in one static dictionary shared by all callers, so every operation
 * is static and instances hold no state. Start creates a counter at zero, Increase and Set change
 * it, and End removes it. Get, Set, Increase and End return -1 for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Counter
{
    // Plain C# class - No inheritance from MonoBehaviour
    private static Dictionary<string, int> counterDict = new Dictionary<string, int>();

    public Counter()
    {
    }

    /// <summary>
    /// An existing id keeps its count unless replace is true, which resets it to 0.
    /// </summary>
    public static void Start(string counterId, bool replace = false)
    {
        if(counterDict.ContainsKey(counterId))
        {
            if (replace)
            {
                counterDict.Remove(counterId);
                counterDict.Add(counterId, 0);
            }
            return;
        }

        counterDict.Add(counterId, 0);
    }

    /// <summary>
    /// -1 also marks "not found", so a counter whose value is -1 is treated as missing by Set,
    /// Increase and End.
    /// </summary>
    public static int Get(string counterId)
    {
        if(!counterDict.ContainsKey(counterId))
        {
            return -1;
        }

        return counterDict[counterId];
    }

    /// <summary>
    /// Returns the previous value; an unknown id is not created.
    /// </summary>
    public static int Set(string counterId, int value)
    {
        int lastCount = Get(counterId);

        if (lastCount != -1)
        {
            counterDict.Remove(counterId);
            counterDict.Add(counterId, value);
        }

        return lastCount;
    }

    /// <summary>
    /// Returns the new value, so a counter at 2 becomes 3 and 3 is returned.
    /// </summary>
    public static int Increase(string counterId)
    {
        int count = Get(counterId);

        if(count != -1)
        {
            counterDict.Remove(counterId);
            count++;
            counterDict.Add(counterId, count);
        }

        return count;
    }

    public static int End(string counterId)
    {
        int count = Get(counterId);

        if(count != -1)
        {
            counterDict.Remove(counterId);
        }

        return count;
    }
}
