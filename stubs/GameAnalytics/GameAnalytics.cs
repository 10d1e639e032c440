// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): prints each event on one console line
// instead of sending it.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>
        /// Only logs: unlike the real SDK, this sets nothing up, and the stub's events are logged
        /// whether or not Initialize ran.
        /// </summary>
        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] initialized");
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("[GameAnalytics] business " + currency + " " + amount + " " + itemType + ":" + itemId + " cart " + cartType);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01 + ":" + progression02 + " score " + score);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("[GameAnalytics] design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
