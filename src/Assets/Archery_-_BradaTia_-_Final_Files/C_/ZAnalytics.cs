/// <summary>
/// Forwards game events to AnalyticsService.Send. Each method passes a fixed event name, equal to
/// its own name without the Send prefix, followed by its parameters unchanged and in their declared
/// order. The level methods carry a mode, a level, and either attempts or, for a failure, a score.
/// The coin, character and shop methods carry a mode or item name where they have one, plus a coin
/// count, price, count or index. The button and skip methods send the name alone. Nothing is stored
/// between calls, so they can come in any order.
/// </summary>
public class ZAnalytics : ZSingleton<ZAnalytics>
{
    public void SendLevelStart(string mode, int level, int attempts)
    {
        AnalyticsService.Send("LevelStart", mode, level, attempts);
    }

    public void SendLevelFail(string mode, int level, int score)
    {
        AnalyticsService.Send("LevelFail", mode, level, score);
    }

    public void SendLevelComplete(string mode, int level, int attempts)
    {
        AnalyticsService.Send("LevelComplete", mode, level, attempts);
    }

    public void SendEarnCoinsEvent(string mode, int coins)
    {
        AnalyticsService.Send("EarnCoinsEvent", mode, coins);
    }

    public void SendCurrentCoins(int coins)
    {
        AnalyticsService.Send("CurrentCoins", coins);
    }

    public void SendModesButton()
    {
        AnalyticsService.Send("ModesButton");
    }

    public void SendNoAdsButton()
    {
        AnalyticsService.Send("NoAdsButton");
    }

    public void SendShareButton()
    {
        AnalyticsService.Send("ShareButton");
    }

    public void SendShopButton()
    {
        AnalyticsService.Send("ShopButton");
    }

    public void SendRateUsButton()
    {
        AnalyticsService.Send("RateUsButton");
    }

    public void SendRestoreIAPButton()
    {
        AnalyticsService.Send("RestoreIAPButton");
    }

    public void SendMoreGamesButton()
    {
        AnalyticsService.Send("MoreGamesButton");
    }

    public void SendUseChar(int index)
    {
        AnalyticsService.Send("UseChar", index);
    }

    public void SendSpendShopItemEvent(string item, int price)
    {
        AnalyticsService.Send("SpendShopItemEvent", item, price);
    }

    public void SendCharComplete(string item, int count)
    {
        AnalyticsService.Send("CharComplete", item, count);
    }

    public void SendSkipComplete()
    {
        AnalyticsService.Send("SkipComplete");
    }
}
