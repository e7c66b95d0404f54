/*
 * Starts purchases and restores through BillingStore and applies a product only when its callback
 * receives paid as true. Remove-ads saves Removeads as 1 at once and hides the banner; coins add
 * m_coinsPurchased, 100 by default, through GameScene. Restore asks only for remove-ads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ZIAPMgr : ZSingleton<ZIAPMgr>
{
    public string PRODUCT_REMOVE_ADS = "removeads";
    public string PRODUCT_COINS = "coins";
    public int m_coinsPurchased = 100;

    public void PurchaseRemoveAds()
    {
        BillingStore.Purchase(PRODUCT_REMOVE_ADS, OnRemoveAds);
    }

    public void PurchaseCoins()
    {
        BillingStore.Purchase(PRODUCT_COINS, OnCoins);
    }

    public void RestorePurchases()
    {
        BillingStore.Restore(PRODUCT_REMOVE_ADS, OnRemoveAds);
    }

    void OnRemoveAds(bool paid)
    {
        if (!paid)
            return;

        PlayerPrefs.SetInt("Removeads", 1);
        PlayerPrefs.Save();
        Advertisement.Banner.Hide();
    }

    void OnCoins(bool paid)
    {
        if (paid)
            GameScene.instance.AddCoins(m_coinsPurchased);
    }
}
