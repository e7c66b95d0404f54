/*
 * Tests the manager-level features: banner ads, sign-in, modes, purchases, the leaderboard, pause,
 * the reward every third round, interstitials, rewarded ads and links. Each test drives a new Game
 * and checks its logged output, scene objects and PlayerPrefs. BillingStore.paid is a static
 * switch. While it is false, purchases log ": unpaid". Once it is set to true, they are granted.
 */
using UnityEngine;
using Xunit;

public class ManagerTests
{
    [Fact]
    public void StartShowsTheBannerAndSignsInButNoBannerOnceAdsAreRemoved()
    {
        Game game = new Game();
        Assert.Contains("Advertisement.Banner.Show banner at BOTTOM_CENTER", game.Output);
        Assert.Contains("SignInService.Login: signed in", game.Output);

        // Payment is switched on before RemoveAds so the purchase goes through and the banner
        // hides. The restart on the same DataPath then shows that the removal was saved, while
        // sign-in still happens.
        BillingStore.paid = true;
        Assert.Contains("Advertisement.Banner.Hide", game.Run("GameScene.RemoveAds"));

        Game restarted = new Game(game.DataPath);
        Assert.DoesNotContain("Advertisement.Banner.Show", restarted.Output);
        Assert.Contains("SignInService.Login: signed in", restarted.Output);
    }

    [Fact]
    public void ChangeModeCyclesTheFourModesEachWithItsOwnLevel()
    {
        Game game = new Game();
        // Winning first puts normal mode at level 2. Quick mode then reads 1, and after four
        // changes normal mode reads 2 again, which shows that each mode keeps its own level.
        // "Mode" is saved as 1 after the first change and 0 after the full cycle.
        game.WinRound();
        Assert.Equal(2, game.Scene.GetLevel());

        Assert.Contains("m_textModes: QUICK MODE", game.Run("GameScene.ChangeMode"));
        Assert.Equal(1, game.Scene.GetLevel());
        Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
        Assert.Contains("m_textModes: ENDLESS MODE", game.Run("GameScene.ChangeMode"));
        Assert.Contains("m_textModes: PUPU MODE", game.Run("GameScene.ChangeMode"));
        Assert.Contains("m_textModes: NORMAL MODE", game.Run("GameScene.ChangeMode"));
        Assert.Equal(2, game.Scene.GetLevel());
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
    }

    [Fact]
    public void PurchasesAreRefusedUnpaidAndGrantedPaid()
    {
        Game game = new Game();
        string unpaid = game.Run("GameScene.RemoveAds", "GameScene.BuyCoins", "GameScene.RestoreAds");
        // Split gives n+1 pieces for n matches, so three refused purchases give 4 pieces and a
        // count of 3.
        Assert.Equal(3, unpaid.Split(": unpaid").Length - 1);
        Assert.Equal(0, PlayerPrefs.GetInt("Removeads"));
        Assert.Equal(0, PlayerPrefs.GetInt("Hit"));

        BillingStore.paid = true;
        // Coins go from 0 to 100 once payment is on.
        Assert.Contains("m_textHit: 100/10", game.Run("GameScene.BuyCoins"));
        game.Run("GameScene.RestoreAds");
        Assert.Equal(1, PlayerPrefs.GetInt("Removeads"));
        // With "Removeads" saved as 1, the ad popup no longer opens a native dialog.
        Assert.DoesNotContain("MobileNativeDialog", game.Run("GameScene.ShowAdPopup Free Coins"));
    }

    [Fact]
    public void AWonRoundIsPostedAndTheLeaderboardShowsIt()
    {
        Game game = new Game();
        game.WinRound();
        // The won round posts a score of 1 to leaderboard_normal, and opening the leaderboard
        // reports that same value.
        Assert.Contains("SignInService.PostScore leaderboard_normal 1", game.Output);

        Assert.Contains("SignInService.ShowLeaderboard leaderboard_normal: 1", game.Run("GameScene.OpenLeaderboard"));
    }

    [Fact]
    public void KeysAreIgnoredWhilePausedUntilResume()
    {
        Game game = new Game();
        // While paused, key A leaves the player at the start height of 4.7. After Resume, the same
        // key moves the player down.
        game.Run("GameScene.Play", "pause", "key A");
        Assert.Equal(4.7f, game.PlayerY);

        game.Run("GameScene.Resume", "key A");
        Assert.True(game.PlayerY < 4.7f);
    }

    [Fact]
    public void EveryThirdRoundGivesARewardAndThenTheShopPromptComes()
    {
        Game game = new Game();
        // Two losses give no reward. On the third, 0.6 s after the crash, the earned panel shows
        // instead of the results, and coins rise by 5. The results appear 2 s later.
        game.LoseRound();
        game.LoseRound();
        Assert.DoesNotContain("m_textHit: 5/10", game.Output);

        game.Run("collide MTCharacter ground", "wait 0.6");
        Assert.True(game.Scene.m_objectEarned.activeSelf);
        Assert.False(game.Scene.m_objectResults.activeSelf);
        Assert.Contains("m_textHit: 5/10", game.Output);
        game.Run("wait 2");
        Assert.True(game.Scene.m_objectResults.activeSelf);

        BillingStore.paid = true;
        // The coins are 100 bought plus 5 earned, giving 105. The next crash brings up the
        // ReadyUnlock object.
        game.Run("GameScene.BuyCoins", "GameScene.Replay", "wait 1", "collide MTCharacter ground", "wait 0.5");
        Assert.True(game.Scene.m_objectReadyUnlock.activeSelf);
        Assert.Equal(105, PlayerPrefs.GetInt("Hit"));
    }

    [Fact]
    public void AnInterstitialShowsFromLevelThreeEveryFewRounds()
    {
        Game game = new Game();
        // Two wins reach level 3 with no interstitial. The next crash shows one, and the crash
        // after a replay does not.
        game.WinRound();
        game.WinRound();
        Assert.DoesNotContain("Advertisement.Show video", game.Output);

        Assert.Contains("Advertisement.Show video", game.Run("collide MTCharacter ground"));
        game.Run("wait 3", "GameScene.Replay", "wait 1");
        Assert.DoesNotContain("Advertisement.Show video", game.Run("collide MTCharacter ground"));
    }

    [Fact]
    public void RewardedAdsContinueTheLevelWhenFinished()
    {
        Game game = new Game();
        // The rewarded video alone logs its ad and sets the level text to "Continue".
        string video = game.Run("GameScene.ShowRewardedVideo");
        Assert.Contains("Advertisement.Show rewardedVideo", video);
        Assert.Contains("m_textLevel: Continue", video);

        // Quoted arguments are passed whole, so the dialog shows the title and message intact.
        // Answering NO shows no ad, and answering YES logs SkipComplete.
        Assert.Contains("MobileNativeDialog Continue? / Watch an ad", game.Run("GameScene.ShowRewardedAdPopup \"Continue?\" \"Watch an ad\""));
        Assert.DoesNotContain("Advertisement.Show", game.Run("answer NO"));
        game.Run("GameScene.ShowRewardedAdPopup Continue? Watch");
        Assert.Contains("Analytics SkipComplete", game.Run("answer YES"));

        game.Run("GameScene.ShowAdPopup Free Coins");
        // Answering YES to the free-coins popup plays a rewarded video.
        Assert.Contains("Advertisement.Show rewardedVideo", game.Run("answer YES"));
    }

    [Fact]
    public void LinksOpenTheirUrls()
    {
        Game game = new Game();
        string links = game.Run("GameScene.FollowUs", "GameScene.LikeUs", "GameScene.RateUs", "GameScene.MoreGames");

        // The test expects the Android URL fields of ZGameMgr.instance.
        Assert.Contains("Application.OpenURL " + ZGameMgr.instance.FOLLOWUS_URL_ANDROID, links);
        Assert.Contains("Application.OpenURL " + ZGameMgr.instance.LIKEUS_URL_ANDROID, links);
        Assert.Contains("Application.OpenURL " + ZGameMgr.instance.RATEUS_URL_ANDROID, links);
        Assert.Contains("Application.OpenURL " + ZGameMgr.instance.MOREGAMES_URL_ANDROID, links);
    }
}
