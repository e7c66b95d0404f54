/*
 * Tests the race loop from the player's side: first-start defaults, strokes while the sprite is on
 * and off, placing against two rivals, replay, endless scoring and the bird shop. Each test starts
 * a fresh Game in its own data folder and asserts on logged UI text, scene state, PlayerPrefs and
 * the player's height.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void FirstStartWritesDefaultsAndShowsLevelAndCoins()
    {
        Game game = new Game();

        // A new data folder gives 0 coins, mode 0, level 1, and bird 0 marked as bought.
        Assert.Equal(0, PlayerPrefs.GetInt("Hit"));
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("birdbought0"));
        Assert.Contains("m_textHit: 0/10", game.Output);
        Assert.Contains("m_textMeshLevel: LEVEL 1", game.Output);
    }

    [Fact]
    public void StrokesWhileOnWinTheRoundAndTheNextLevelIsSaved()
    {
        Game game = new Game();
        game.Run("GameScene.Play");

        // The first stroke starts the race, moves the player below the start height of 4.7, and
        // counts 1/10.
        string firstStroke = game.Run("key A");
        Assert.Equal(GAME_STATE.INGAME, game.Scene.m_eState);
        Assert.True(game.PlayerY < 4.7f);
        Assert.Contains("m_textHit: 1/10", firstStroke);

        // Nine more strokes make ten, which finishes first and saves a positive LevelBest. Level 2
        // is shown and saved after the 4 s wait.
        game.StrokeWhileOn(9);
        Assert.Contains("m_textPlayer: 1ST", game.Output);
        Assert.True(PlayerPrefs.GetFloat("LevelBest") > 0);

        string next = game.Run("wait 4");
        Assert.Contains("m_textMeshLevel: LEVEL 2", next);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void StrokeWhileOffPushesBackAndShakesTheCamera()
    {
        Game game = new Game();
        game.Run("GameScene.Play");
        game.StrokeWhileOn(2);
        float y = game.PlayerY;

        // A stroke while the sprite is off pushes the player back up and moves the camera off its
        // resting (0, 0, -10).
        game.StrokeWhileOff();

        Assert.True(game.PlayerY > y);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.localPosition);
    }

    [Fact]
    public void FinishingAfterBothRivalsIsThirdPlace()
    {
        Game game = new Game();
        // One stroke followed by 19 s lets both rivals finish, so the player's ten strokes only
        // place third and the level stays at 1.
        game.Run("GameScene.Play", "key A", "wait 19");
        Assert.Contains("m_textEnemyLeft:", game.Output);
        Assert.Contains("m_textEnemyRight:", game.Output);

        game.StrokeWhileOn(9);

        Assert.Contains("m_textMiss: 3RD PLACE", game.Output);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void ReplaySetsTheNextRoundUpAndStrokesAfterResultsAreIgnored()
    {
        Game game = new Game();
        game.Run("GameScene.Play");
        game.StrokeWhileOn(10);
        float y = game.PlayerY;

        // After the finish, a key press logs nothing and does not move the player.
        Assert.Equal(string.Empty, game.Run("key A"));
        Assert.Equal(y, game.PlayerY);

        // Replay returns to START at height 4.7 with the home object shown, and strokes work again
        // after Play.
        game.Run("wait 4", "GameScene.Replay", "wait 1");
        Assert.Equal(GAME_STATE.START, game.Scene.m_eState);
        Assert.Equal(4.7f, game.PlayerY);
        Assert.True(game.Scene.m_objectHome.activeSelf);

        game.Run("GameScene.Play");
        game.StrokeWhileOn(1);
        Assert.True(game.PlayerY < 4.7f);
    }

    [Fact]
    public void EndlessModeCountsItsScoreUp()
    {
        Game game = new Game();
        game.Run("GameScene.ChangeMode", "GameScene.ChangeMode", "GameScene.Play");

        // Twelve strokes leave GetLevel at 22 with the round still INGAME, unlike the ten-stroke
        // finish in normal mode.
        game.StrokeWhileOn(12);

        Assert.Equal(22, game.Scene.GetLevel());
        Assert.Equal(GAME_STATE.INGAME, game.Scene.m_eState);
    }

    [Fact]
    public void ShopBuysALockedBirdOnlyWhenTheCoinsReachThePrice()
    {
        Game game = new Game();
        string shop = game.Run("GameScene.ShowShop");
        Assert.Contains("m_listBirdTexts0: IN USE", shop);
        // Bird 0 is in use, and bird 2 costs 10.
        Assert.Contains("m_listBirdTexts2: 10", shop);

        // With 0 coins, the purchase is refused: the sound plays but the coins and "birdbought2"
        // are unchanged.
        string refused = game.Run("GameScene.UseBird 2");
        Assert.Equal(0, PlayerPrefs.GetInt("birdbought2"));
        Assert.Contains("sound m_audioUnlock", refused);
        Assert.DoesNotContain("m_textHit", refused);

        BillingStore.paid = true;
        game.Run("GameScene.BuyCoins");
        string bought = game.Run("GameScene.UseBird 2");

        Assert.Equal(1, PlayerPrefs.GetInt("birdbought2"));
        // Buying costs 10 of the 100 coins, leaving 90. Bird 2 becomes selectable, and bird 3 is
        // priced at 20.
        Assert.Contains("m_textHit: 90/20", bought);
        Assert.Contains("m_listBirdTexts2: USE", bought);
        Assert.Contains("m_listBirdTexts3: 20", bought);
    }

    [Fact]
    public void ShopButtonSelectsABoughtBirdAndEscapeClosesTheShopThenQuits()
    {
        Game game = new Game();
        BillingStore.paid = true;
        game.Run("GameScene.BuyCoins", "GameScene.ShowShop", "GameScene.UseBird 4");

        // Invoking the button directly selects bought bird 4, saves it as "currentBird", closes
        // the shop and swaps the sprite.
        ShopScene.instance.m_listBirdButtons[4].onClick.Invoke();

        Assert.Equal(4, PlayerPrefs.GetInt("currentBird"));
        Assert.False(game.Scene.m_objectShop.activeSelf);
        Assert.Equal("bird4", game.Scene.m_rendererCharacter.sprite.name);

        // The first Escape closes the open shop. Only a second Escape quits.
        game.Run("GameScene.ShowShop", "key Escape");
        Assert.False(game.Scene.m_objectShop.activeSelf);
        Assert.DoesNotContain("Application.Quit", game.Output);
        Assert.Contains("Application.Quit", game.Run("key Escape"));
    }
}
