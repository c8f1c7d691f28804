// Stand-in for the GameAnalyticsSDK analytics service: the event calls the game makes are recorded, in
// order, in GameAnalytics.Events (host-readable), nothing is sent. Formats:
//   "Design:<eventId>", "Error:<severity>:<message>",
//   "Resource:<flow>:<currency>:<amount>:<itemType>:<itemId>",
//   "Progression:<status>:<progression01>[:<progression02>[:<progression03>]][:<score>]".
// The user's gender and birth year are kept in Gender and BirthYear.
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }
    public enum GAResourceFlowType { Undefined, Source, Sink }
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }
    public enum GAGender { Undefined, male, female }

    public static class GameAnalytics
    {
        public static List<string> Events = new List<string>();
        public static GAGender Gender = GAGender.Undefined;
        public static int BirthYear = 0;

        /// <summary>
        /// Events are recorded here with no initialization needed, whereas the GameAnalytics SDK
        /// ignores events sent before GameAnalytics.Initialize() has run.
        /// </summary>
        public static void NewDesignEvent(string eventName)
        {
            Events.Add("Design:" + eventName);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Events.Add("Error:" + severity + ":" + message);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Events.Add("Resource:" + flowType + ":" + currency + ":" + amount.ToString(CultureInfo.InvariantCulture) + ":" + itemType + ":" + itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            AddProgression(progressionStatus, null, progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            AddProgression(progressionStatus, score, progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            AddProgression(progressionStatus, null, progression01, progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            AddProgression(progressionStatus, score, progression01, progression02);
        }

        public static void SetGender(GAGender gender)
        {
            Gender = gender;
        }

        public static void SetBirthYear(int birthYear)
        {
            BirthYear = birthYear;
        }

        private static void AddProgression(GAProgressionStatus status, int? score, params string[] progression)
        {
            string e = "Progression:" + status + ":" + string.Join(":", progression);
            if (score.HasValue)
            {
                e += ":" + score.Value.ToString(CultureInfo.InvariantCulture);
            }
            Events.Add(e);
        }
    }
}
