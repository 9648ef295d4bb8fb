/*
 * Checks the first screens of the game and what the first and second starts write to and read back
 * from the save.
 */
using System;
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TrainingOpensFromTheMainMenuAndItsBackIconReturns()
    {
        Play play = new Play();
        Assert.True(Play.Shows("ONLINE Tournament"));

        play.Do("click Training");
        Assert.True(Play.Shows("Play"));
        Assert.True(Play.Shows("Arcade mode"));

        play.Do("click i_back");
        Assert.True(Play.Shows("ONLINE Tournament"));
    }

    [Fact]
    public void TheFirstStartGivesTheDailyMatchesAndASecondStartReadsThemBack()
    {
        // With 0 matches and an old date saved, the first start restores the 10 daily matches,
        // sets adsCounter to 1 and marks the installation as old.
        Play play = new Play(p => { p.remainingMatches = 0; p.date = "1/1/2000"; p.nick = "Rocky"; });
        Assert.Equal(10, Play.Saved.remainingMatches);
        Assert.Equal(1, Play.Saved.adsCounter);
        Assert.True(Play.Saved.isOldInstallation);

        // A restart reads the save back, so adsCounter goes up to 2 and the nick and match count
        // are kept.
        play.Restart();
        Assert.Equal(2, Play.Saved.adsCounter);
        Assert.Equal(10, Play.Saved.remainingMatches);
        Assert.Equal("Rocky", Play.Saved.nick);
        // The prefs file must not contain the nick as plain text.
        Assert.DoesNotContain("Rocky", File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
    }
}
