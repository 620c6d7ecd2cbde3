// Stands in for the video ad network SDK (modelled on Unity Ads' Advertisement): a video shows for
// a few seconds of unscaled game time and then reports Finished; while the device is offline or
// before Initialize, no ad is ready and showing fails.
using System;
using UnityEngine.StandIn;

namespace Ads
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public static class VideoAds
    {
        /// <summary>
        /// Length of a video in seconds.
        /// </summary>
        public const float VideoLength = 3f;

        private static string gameId;

        public static void Initialize(string aGameId)
        {
            gameId = aGameId;
        }

        public static bool IsReady(string aPlacementId)
        {
            return gameId != null && !Later.Offline;
        }

        public static void Show(string aPlacementId, Action<ShowResult> aResultCallback)
        {
            if (!IsReady(aPlacementId))
            {
                Engine.WriteLog("[Ads] No ad ready for " + aPlacementId);
                Later.Call(() => aResultCallback(ShowResult.Failed));
                return;
            }
            Engine.WriteLog("[Ads] Showing " + aPlacementId);
            Later.Call(() =>
            {
                Engine.WriteLog("[Ads] Finished " + aPlacementId);
                aResultCallback(ShowResult.Finished);
            }, VideoLength);
        }
    }
}
