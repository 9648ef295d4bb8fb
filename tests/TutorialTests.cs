/*
 * Covers the tutorial a new player gets when the saved profile has not finished it. One test plays
 * it through, with stages advancing on hits and prompts. A theory checks which skills each stage
 * preset unlocks, and another checks that losing repeats the stage.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ANewPlayerPlaysTheFourStagesAndEndsInTheMenuWhereTheNextStartGoes()
    {
        Play play = new Play(tutorialDone: false);
        Assert.True(Play.Shows("Street fighting 2"));
        play.Do("click Continue");
        Assert.True(Play.Shows("Punch"));
        // Taking a hit from the computer moves the saved stage to 1, and landing a punch moves it
        // to 2.
        play.Do("click OK", "frames 30", "contact 2/ArmLowerRight 1/Head", "frames 30");
        Assert.Equal(1, Play.Saved.tutorialStage);
        play.Do("contact 1/ArmLowerRight 2/Head");
        Assert.Equal(2, Play.Saved.tutorialStage);
        Assert.True(Play.Shows("Combo"));
        play.Do("click OK", "contact 1/ArmLowerRight 2/Head", "frames 30", "contact 1/ArmLowerRight 2/Body");
        Assert.True(Play.Shows("Kick"));
        play.Do("click OK", "frames 200", "touch 20 200", "release", "contact 1/LegLowerRight 2/Head");
        Assert.True(Play.Shows("Special"));
        // The special needs 950 frames to reload before its touch completes the final stage, 5.
        play.Do("click OK", "frames 950", "touch 20 50", "release");
        Assert.Equal(5, Play.Saved.tutorialStage);
        Assert.True(Play.Shows("Good job!"));
        play.Do("click Continue");
        Assert.Equal("Menu", Engine.SceneName);

        // Once the tutorial is finished, a restart opens the menu instead of the tutorial.
        play.Restart();
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Theory]
    [InlineData(1, true, true, true)]
    [InlineData(3, false, true, false)]
    [InlineData(4, true, false, false)]
    public void EachStageOpensOnlyItsOwnSkillAndTheIntroComesFirst(int stage, bool kicksOff, bool specialsOff, bool intro)
    {
        // The delegate presets the saved stage before the game starts. Power-ups stay off at every
        // stage, and the match waits for the prompt to be dismissed.
        new Play(p => p.tutorialStage = stage, tutorialDone: false);
        Assert.Equal(kicksOff, GameController.Instance.KicksDisabled);
        Assert.Equal(specialsOff, GameController.Instance.SpecialsDisabled);
        Assert.True(GameController.Instance.PowerUpsDisabled);
        Assert.Equal(intro, Play.Shows("Street fighting 2"));
        Assert.Equal(GameController.GameState.WAITING, GameController.Instance.State);
    }

    [Fact]
    public void ALostKnockoutPlaysTheStageAgain()
    {
        Play play = new Play(p => p.tutorialStage = 2, tutorialDone: false).Do("click OK");
        GameController.Instance.Player.Life = 0;
        // Forcing zero life and finishing the game for side 1 acts as a lost knockout, so the
        // stage stays at 2 and its Combo prompt is shown again.
        GameController.Instance.GameFinished(1);
        play.Do("frames 3");
        Assert.Equal(2, Play.Saved.tutorialStage);
        Assert.True(Play.Shows("Combo"));
    }
}
