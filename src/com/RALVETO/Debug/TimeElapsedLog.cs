using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.RALVETO.Debug
{
    /// <summary>
    /// Helper class to measure elapsed time between calls. Useful to measure methods in the code
    /// </summary>
    public static class TimeElapsedLog
    {
        /// <summary>
        /// Start times are stored in real seconds since startup and are unaffected by timeScale.
        /// The dictionary is static, so ids are shared by all callers.
        /// </summary>
        private static Dictionary<string, float> timeDict = new Dictionary<string, float>();
        /// <summary>
        /// Start a time measure.
        /// </summary>
        public static void Start(string timerId)
        {
            // A second Start with the same id keeps the first start time rather than restarting
            // it.
            if (timeDict.ContainsKey(timerId))
            {
                Console.Log("TimeElapsed " + timerId + " already exists", COLOR.ORANGE);
                return;
            }
            timeDict.Add(timerId, Time.realtimeSinceStartup);
        }

        /// <summary>
        /// Show elapsed time since the call from Start
        /// </summary>
        public static void Show(string timerId)
        {
            if (!timeDict.ContainsKey(timerId))
            {
                Console.Log("TimeElapsed " + timerId + " doesn't exist", COLOR.ORANGE);
                return;
            }
            // Show leaves the timer running. Only End frees the id for reuse. Example: started at
            // 12.5 and shown at 13.25, it logs 0.75.
            float result = Time.realtimeSinceStartup - timeDict[timerId];
            Console.Log("[" + timerId + "] " + result, COLOR.ORANGE);
        }

        /// <summary>
        /// End a time measure and show elapsed time since the call from Start.
        /// </summary>
        public static void End(string timerId)
        {
            if (!timeDict.ContainsKey(timerId))
            {
                Console.Log("TimeElapsed " + timerId + " doesn't exist", COLOR.ORANGE);
                return;
            }
            float result = Time.realtimeSinceStartup - timeDict[timerId];
            Console.Log("[" + timerId + "] " + result, COLOR.ORANGE);
            timeDict.Remove(timerId);
        }
    }
}
