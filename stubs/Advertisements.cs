// Stand-in for the Unity Ads service: every placement is ready; a shown ad reports its placement and finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public enum BannerPosition
    {
        BOTTOM_CENTER
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            // Always ready here, unlike Unity Ads, where only loaded placements are ready.
            return true;
        }

        public static void Load(string placementId)
        {
            Engine.Report("Advertisement.Load " + placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Engine.Report("Advertisement.Show " + placementId);
            // Reports Finished at once; Unity Ads reports the result when the ad closes.
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Finished);
        }

        public static class Banner
        {
            static BannerPosition s_position;

            public static void SetPosition(BannerPosition position)
            {
                s_position = position;
            }

            public static void Show(string placementId)
            {
                Engine.Report("Advertisement.Banner.Show " + placementId + " at " + s_position);
            }

            public static void Hide()
            {
                Engine.Report("Advertisement.Banner.Hide");
            }
        }
    }
}
