/*
 * Reports progression events to GA_Wrapper for one to three progression levels, optionally with a
 * score. Each public overload fills the levels it does not take with null, and sets the score to
 * null or to the given value. It then calls one private method, which picks the scored or the
 * unscored wrapper call.
 */
namespace GameAnalyticsSDK.Events
{
    public static class GA_Progression
    {
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            CreateEvent(progressionStatus, progression01, null, null, null);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, null);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, null);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }

        /// <summary>
        /// Only score decides the branch, and both wrapper calls always receive all three level
        /// strings, with the missing ones as null. For example NewEvent(status, "w1", 50) arrives
        /// here as ("w1", null, null, 50) and goes to AddProgressionEventWithScore with score 50.
        /// </summary>
        static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
        {
            if (score.HasValue)
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
            }
            else
            {
                GameAnalyticsSDK.Wrapper.GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
    }
}
