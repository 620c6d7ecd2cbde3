using System;
using UnityEngine;
using Ads;

namespace Resource
{
    /// <summary>
    /// Plays video ads over the ad network and reports when one ends.
    /// </summary>
    public class AdManager : Singleton<AdManager>
    {
        #region Fields

        [SerializeField]
        private string gameId = "1000000";

        [SerializeField]
        private string rewardedPlacementId = "rewardedVideo";

        [SerializeField]
        private string videoPlacementId = "video";

        private bool isAdPlaying;

        /// <summary>
        /// Raised once per PlayVideo with true when the video was watched to its end; false when no
        /// ad could be shown or it was cut short.
        /// </summary>
        public Action<bool> OnVideoAdEnded;

        #endregion

        #region Properties

        public bool IsAdPlaying
        {
            get { return isAdPlaying; }
        }

        #endregion

        #region Public Functions

        public override void Initialize()
        {
            VideoAds.Initialize(gameId);
        }

        /// <summary>
        /// Shows a rewarded video, or with false a skippable one; ignored while an ad plays.
        /// </summary>
        public void PlayVideo(bool aRewarded = true)
        {
            if (isAdPlaying)
            {
                return;
            }

            isAdPlaying = true;
            VideoAds.Show(aRewarded ? rewardedPlacementId : videoPlacementId, OnShowResult);
        }

        #endregion

        #region Private Functions

        private void OnShowResult(ShowResult aResult)
        {
            isAdPlaying = false;

            if (aResult == ShowResult.Failed)
            {
                Debug.LogWarning("[AdManager] The video ad could not be shown.");
            }

            if (OnVideoAdEnded != null)
            {
                OnVideoAdEnded(aResult == ShowResult.Finished);
            }
        }

        #endregion
    }
}
