/*
 * Sends design events to GA_Wrapper, with or without a numeric value, by routing both public
 * overloads through one private helper.
 */
namespace GameAnalyticsSDK.Events
{
    public static class GA_Design
    {
        public static void NewEvent(string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName);
        }

        /// <summary>
        /// Only HasValue picks the branch, so NewEvent(name, 0f) still sends a value of 0, while
        /// the name-only overload takes the value-less wrapper call.
        /// </summary>
        static void CreateNewEvent(string eventName, float? eventValue = null)
        {
            if (eventValue.HasValue)
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
            }
            else
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }
}
