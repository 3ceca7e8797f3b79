/*
 * Forwards a resource event, with its flow type, currency, amount and item identifiers, unchanged
 * to GA_Wrapper.
 */
namespace GameAnalyticsSDK.Events
{
    public static class GA_Resource
    {
        public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            GameAnalyticsSDK.Wrapper.GA_Wrapper.AddResourceEvent(flowType, currency, amount, itemType, itemId);
        }
    }
}
