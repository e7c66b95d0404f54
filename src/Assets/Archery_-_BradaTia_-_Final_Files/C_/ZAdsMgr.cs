/*
 * Drives Unity Ads for one banner and one interstitial placement. Once the saved Removeads value
 * is above zero, which ZIAPMgr sets to 1 after a purchase, banners are skipped and no interstitial
 * is reported as available.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ZAdsMgr : ZSingleton<ZAdsMgr>
{
    public string m_placementBanner = "banner";
    public string m_placementInterstitial = "video";

    public int removeAds
    {
        get { return PlayerPrefs.GetInt("Removeads"); }
    }

    public void ShowBanner(BANNER_TYPE type)
    {
        if (removeAds > 0)
            return;

        if (type == BANNER_TYPE.BOTTOM_BANNER)
            Advertisement.Banner.SetPosition(BannerPosition.BOTTOM_CENTER);
        Advertisement.Banner.Show(m_placementBanner);
    }

    public void RequestInterstitial()
    {
        Advertisement.Load(m_placementInterstitial);
    }

    public bool IsInterstitialAvailable()
    {
        return removeAds <= 0 && Advertisement.IsReady(m_placementInterstitial);
    }

    public void ShowInsterstitial()
    {
        // Shows without checking removeAds; only IsInterstitialAvailable checks it.
        Advertisement.Show(m_placementInterstitial);
    }
}
