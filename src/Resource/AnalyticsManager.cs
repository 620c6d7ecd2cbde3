using System.Collections.Generic;
using UnityEngine;
using Analytics;

namespace Resource
{
    /// <summary>
    /// Sends the game's analytics events to Flurry.
    /// </summary>
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        [SerializeField]
        private string iOSApiKey = string.Empty;

        [SerializeField]
        private string androidApiKey = string.Empty;

        public override void Initialize()
        {
            Flurry.Instance.StartSession(iOSApiKey, androidApiKey);
        }

        public void LogEvent(string aEventName)
        {
            Flurry.Instance.LogEvent(aEventName);
        }

        /// <summary>
        /// Logs the event with one parameter, e.g. ("Shark Selected", "Shark", "Bull").
        /// </summary>
        public void LogEvent(string aEventName, string aParameterName, string aParameterValue)
        {
            Flurry.Instance.LogEvent(aEventName, new Dictionary<string, string> { { aParameterName, aParameterValue } });
        }
    }
}
