/*
 * Starts the game from the main menu twice on one GameRun: the first start creates, shows and
 * writes a new player profile, and the second finds it and shows the same greeting.
 */
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartCreatesTheProfileAndTheSecondLoadsIt()
    {
        var run = new GameRun();
        string first = run.FromMainMenu("show", "scene");
        Assert.Contains("Log: no player profile found, creating new one", first);
        Assert.Contains("ProfileName = Hi, Demo_Player 2.0!", first);
        Assert.Contains("PlayButton/Text = PLAY", first);
        Assert.Contains("Scene: MainMenuScene", first);
        Assert.True(File.Exists(run.ProfileFile));

        string second = run.FromMainMenu("show");
        Assert.DoesNotContain("no player profile found", second);
        Assert.Contains("ProfileName = Hi, Demo_Player 2.0!", second);
    }
}
