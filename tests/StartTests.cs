using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartWritesDefaultsAndShowsLevelAndCoins()
    {
        Game game = new Game();

        Assert.Equal(0, PlayerPrefs.GetInt("Hit"));
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("birdbought0"));
        Assert.Contains("m_textHit: 0/10", game.Output);
        Assert.Contains("m_textMeshLevel: LEVEL 1", game.Output);
    }
}
