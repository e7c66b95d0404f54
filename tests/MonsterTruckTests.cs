/*
 * Tests the monster-truck pieces by running scene commands, advancing time with "wait", and
 * reading transforms and states. The pieces are pooled enemy spawning, the character's run,
 * straight, swoop and success states, hit scoring with a head zone, the falling poop projectile,
 * and the heartbeat scale animation. Collisions are forced with "collide" commands, and positions
 * are sometimes set directly to choose the hit zone.
 */
using UnityEngine;
using Xunit;

public class MonsterTruckTests
{
    [Fact]
    public void SpawnedEnemyDrivesAcrossFromASpawnPointAndGoesBackToThePool()
    {
        Game game = new Game();
        game.Run("GameScene.SpawnEnemy");
        GameObject enemy = game.Find("MTEnemy");
        MTEnemy mtEnemy = enemy.GetComponent<MTEnemy>();
        float x = enemy.transform.position.x;

        // Enemies spawn at x of plus or minus 1.5 and y of 4.7. m_moveDirection has the same sign
        // as x, and the sprite is bird0.
        Assert.Equal(1.5f, System.Math.Abs(x));
        Assert.Equal(4.7f, enemy.transform.position.y);
        Assert.Equal(x > 0 ? 1 : -1, mtEnemy.m_moveDirection);
        Assert.Equal("bird0", mtEnemy.m_rendererImage.sprite.name);

        game.Run("wait 1");
        // The enemy moves against m_moveDirection. For example, from x 1.5 with direction 1, x
        // must drop below 1.1 within a second.
        Assert.True((enemy.transform.position.x - x) * mtEnemy.m_moveDirection < -0.4f);

        // After 12 s the enemy is deactivated. The next spawn reactivates the same object instead
        // of creating a new one.
        game.Run("wait 12");
        Assert.False(enemy.activeSelf);
        game.Run("GameScene.SpawnEnemy");
        Assert.Same(enemy, game.Find("MTEnemy"));
        Assert.True(enemy.activeSelf);

        BillingStore.paid = true;
        // As in the shop test, one UseBird buys bird 4 and the second selects it. The character
        // then keeps sprite bird4 over ten spawn-and-replay rounds.
        game.Run("GameScene.BuyCoins", "GameScene.UseBird 4", "GameScene.UseBird 4");
        for (int i = 0; i < 10; i++)
        {
            game.Run("GameScene.SpawnEnemy", "GameScene.Replay", "wait 1");
            Assert.Equal("bird4", game.Scene.m_rendererCharacter.sprite.name);
        }
    }

    [Fact]
    public void CharacterRunsTurningAtTheEdgesThenSwoopsAndCelebrates()
    {
        Game game = new Game();
        GameObject truck = game.Find("MTCharacter");
        game.Run("MTCharacter.Run 1.5");
        // maxXAfterTurn starts at -99 and only updates once x has passed -5.6. The check therefore
        // needs the truck to come back more than 1 unit after reaching the left edge. The 300
        // frames cover about 4.8 s.
        float minX = 0, maxXAfterTurn = -99, minY = 99, maxY = -99;
        for (int i = 0; i < 300; i++)
        {
            game.Run("wait 0.016");
            Vector3 position = truck.transform.position;
            minX = System.Math.Min(minX, position.x);
            if (minX < -5.6f)
                maxXAfterTurn = System.Math.Max(maxXAfterTurn, position.x);
            minY = System.Math.Min(minY, position.y);
            maxY = System.Math.Max(maxY, position.y);
        }
        Assert.True(minX < -5.6f && maxXAfterTurn > minX + 1);
        Assert.True(minY > -1.5f && maxY < 9.5f);
        // The run must stay between -1.5 and 9.5 in y, but it must also swing above 8.5 or below
        // -0.5 at some point.
        Assert.True(maxY > 8.5f || minY < -0.5f);

        game.Run("MTCharacter.RunStraight");
        float y = truck.transform.position.y;
        game.Run("wait 0.5");
        // With a precision of 2, both values are rounded to two decimals, so y stays flat while
        // running straight.
        Assert.Equal(y, truck.transform.position.y, 2);

        // A swoop drops the truck more than 2 units within 0.1 s.
        game.Run("MTCharacter.Swoop", "wait 0.1");
        Assert.True(truck.transform.position.y < y - 2);

        game.Run("MTCharacter.Success", "wait 0.1");
        Assert.Equal(MTCHAR_STATES.SUCCESS, truck.GetComponent<MTCharacter>().m_currentState);
    }

    [Fact]
    public void CharacterHitsScoreTwoInTheHeadZoneElseOneAndTheGroundKillsIt()
    {
        Game game = new Game();
        // Two mode changes select endless mode, which follows the order checked in ManagerTests.
        game.Run("GameScene.ChangeMode", "GameScene.ChangeMode", "GameScene.SpawnEnemy");
        GameObject truck = game.Find("MTCharacter");
        GameObject enemy = game.Find("MTEnemy");
        // An offset of 2 in x is outside the head zone, so the hit scores without a headshot. The
        // level is read only after this first hit.
        truck.transform.position = enemy.transform.position + new Vector3(2, 0, 0);
        game.Run("collide MTCharacter MTEnemy");
        int level = game.Scene.GetLevel();
        Assert.False(game.Scene.m_objectHeadshot.activeSelf);

        truck.transform.position = enemy.transform.position;
        game.Run("collide MTCharacter MTEnemy");
        // A hit at the enemy's own position scores 2, shows the headshot, and switches the truck
        // to SWOOPUP. A further off-zone hit adds 1, making level + 3.
        Assert.Equal(level + 2, game.Scene.GetLevel());
        Assert.True(game.Scene.m_objectHeadshot.activeSelf);
        Assert.Equal(MTCHAR_STATES.SWOOPUP, truck.GetComponent<MTCharacter>().m_currentState);

        truck.transform.position = enemy.transform.position + new Vector3(2, 0, 0);
        game.Run("collide MTCharacter MTEnemy");
        Assert.Equal(level + 3, game.Scene.GetLevel());

        // A dead truck scores nothing. After Reset, hitting the ground ends the round.
        game.Run("MTCharacter.Die", "collide MTCharacter MTEnemy");
        Assert.Equal(level + 3, game.Scene.GetLevel());
        game.Run("MTCharacter.Reset", "collide MTCharacter ground");
        Assert.Equal(GAME_STATE.RESULTS, game.Scene.m_eState);
    }

    [Fact]
    public void PoopFallsScoresOnAnEnemyAndStopsOnTheGround()
    {
        Game game = new Game();
        game.Run("GameScene.ChangeMode", "GameScene.ChangeMode", "GameScene.SpawnEnemy");

        Assert.Contains("sound m_sfxPoopSpawn", game.Run("MTCharacter.Poop"));
        GameObject poop = game.Find("ProjectileChecker");
        // The poop spawns at y 4 and is below 3.7 after 0.3 s.
        Assert.Equal(4f, poop.transform.position.y);
        game.Run("wait 0.3");
        Assert.True(poop.transform.position.y < 3.7f);

        game.Run("collide ProjectileChecker MTEnemy");
        // The level is read after a first hit, so the second hit's gain of exactly 1 is measured
        // on its own.
        int level = game.Scene.GetLevel();
        game.Run("collide ProjectileChecker MTEnemy");
        Assert.Equal(level + 1, game.Scene.GetLevel());

        game.Run("collide ProjectileChecker ground");
        Assert.Equal(GAME_STATE.RESULTS, game.Scene.m_eState);
        float y = poop.transform.position.y;
        game.Run("wait 0.3");
        // Once it hits the ground, the poop no longer falls.
        Assert.Equal(y, poop.transform.position.y);

        game.Run("MTCharacter.PoopRun 2", "wait 1");
        // With a precision of 0, this only checks that y rounds to 2.
        Assert.Equal(2f, game.Find("MTCharacter").transform.position.y, 0);
    }

    [Fact]
    public void HeartbeatPulsesUpAndBackThenWaitsAndRepeats()
    {
        Game game = new Game();
        Transform heart = game.Find("ZHeartbeatAnim").transform;

        // By 0.18 s the scale is above 1.25. It is back to 1 by 0.48 s and still 1 at 2.28 s, then
        // above 1.2 again at 2.58 s.
        game.Run("wait 0.18");
        Assert.True(heart.localScale.x > 1.25f);
        game.Run("wait 0.3");
        Assert.Equal(1f, heart.localScale.x);
        game.Run("wait 1.8");
        Assert.Equal(1f, heart.localScale.x);
        game.Run("wait 0.3");
        Assert.True(heart.localScale.x > 1.2f);
    }
}
