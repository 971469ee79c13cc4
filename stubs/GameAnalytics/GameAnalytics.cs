// Stand-in for the GameAnalytics SDK: Initialize only logs that it started; nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK {
    public class GameAnalytics {
        public static void Initialize() {
            Debug.Log("GameAnalytics stand-in started");
        }
    }
}
