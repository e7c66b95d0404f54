/*
 * Tests sharing and saved attempts. Sharing is checked through logged Android intent calls
 * carrying the screenshot path, text and subject. The attempt count is checked across a restart on
 * the same DataPath.
 */
using System.IO;
using Xunit;

public class ShareTests
{
    [Fact]
    public void SharePhotoWritesTheScreenshotAndSendsItOnceWithTheHashtag()
    {
        Game game = new Game();
        string path = Path.Combine(game.DataPath, game.Scene.ScreenshotName);

        string shared = game.Run("GameScene.SharePhoto", "wait 1");

        Assert.True(File.Exists(path));
        // [1..] drops the text before the first match, and Single requires exactly one
        // startActivity call.
        Assert.Single(shared.Split("startActivity(")[1..]);
        Assert.Contains("android.net.Uri.parse(file://" + path + ")", shared);
        Assert.Contains(", #ArcherEagle))", shared);
    }

    [Fact]
    public void ShareSendsTheTextImageAndSubject()
    {
        Game game = new Game();

        // The quoted "Level 3!" reaches Share as one argument.
        string shared = game.Run("GameScene.Share \"Level 3!\" /tmp/shot.png url Subject");

        Assert.Contains("startActivity(", shared);
        Assert.Contains("EXTRA_TEXT, Level 3!", shared);
        Assert.Contains("file:///tmp/shot.png", shared);
        Assert.Contains(", Subject))", shared);
    }

    [Fact]
    public void TheAttemptCountSurvivesARestart()
    {
        Game game = new Game();
        game.LoseRound();
        Assert.Contains("Analytics LevelStart mode0 1 1", game.Output);

        Game restarted = new Game(game.DataPath);

        // The restarted game logs the same LevelStart line as before the restart. After a win, the
        // line changes to "mode0 2 0".
        Assert.Contains("Analytics LevelStart mode0 1 1", restarted.Output);

        restarted.WinRound();
        Assert.Contains("Analytics LevelStart mode0 2 0", restarted.Output);
    }
}
