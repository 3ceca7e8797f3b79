/*
 * Hands error events, a severity plus a message, unchanged to GA_Wrapper through a private helper.
 */
namespace GameAnalyticsSDK.Events
{
    public static class GA_Error
    {
        public static void NewEvent(GAErrorSeverity severity, string message)
        {
            CreateNewEvent(severity, message);
        }

        static void CreateNewEvent(GAErrorSeverity severity, string message)
        {
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddErrorEvent(severity, message);
        }
    }
}
