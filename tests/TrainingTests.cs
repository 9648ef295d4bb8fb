/*
 * Drives whole training matches through the scripted Play helper, which issues text commands such
 * as clicks, touches, frame advances and forced contacts, and reads the Engine and GameController
 * singletons afterwards. Each test starts from the menu through Match and then checks one rule of
 * the fight: the countdown, steering, damage and combos, kicks, specials, power-ups, pausing and
 * the win record. The helpers Computer and Part expect the human's body parts to be prefixed "1/"
 * and the opponent's "2/", with the opponent held in Players[2].
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTests
{
    /// <summary>A training match from the menu; the toggles are given by their numbers on TrainingScreen.</summary>
    private static Play Match(params string[] setup)
    {
        // Setup commands run between choosing Training and pressing Play, so toggles take effect
        // before the scene loads; the assertion fails early if the match scene was not reached.
        Play play = new Play().Do("click Training").Do(setup).Do("click Play");
        Assert.Equal("GamePlayLevel1", Engine.SceneName);
        return play;
    }

    private static GLPlayer Computer { get { return GameController.Instance.Players[2]; } }

    private static Rigidbody2D Part(string part) { return Engine.FindPart(part).GetComponent<Rigidbody2D>(); }

    /// <summary>Places a power-up as PowerUpsGeneratorSingleplayer does.</summary>
    private static void PowerUp(string name)
    {
        // The z of 9 matches the depth the fighters' parts use here, and Unity names the copy with
        // a "(Clone)" suffix, which the contact commands rely on.
        Object.Instantiate(Resources.Load("PowerUps/" + name, typeof(GameObject)), new Vector3(0, 0, 9), Quaternion.identity);
    }

    [Fact]
    public void AMatchShowsTheHudAndGoesLiveAfterThreeSecondsWithTheComputerActing()
    {
        Match("click #10");
        Assert.True(Play.Shows("YOU") && Play.Shows("OPPONENT 1"));
        Assert.Contains(Engine.Screen, c => c.Texture == "life_r");
        Assert.Contains(Engine.Screen, c => c.Texture == "special2");
        Assert.Contains(Engine.Screen, c => c.Texture == "Icons/i_pause");
        Assert.False(GameController.Instance.Player.ControlEnabled);
        // Before the countdown ends the computer has pushed nothing, so the later nonzero force
        // shows it only starts acting once the match is live.
        Assert.Equal(new Vector2(), Part("2/ArmLowerRight").appliedForce);

        Engine.Frames(160);
        Assert.True(GameController.Instance.Player.ControlEnabled);
        Assert.True(Part("2/ArmLowerRight").appliedForce.x < 0);

        // Near the top wall it steers down, away from it.
        Engine.FindPart("2/ArmLowerRight").transform.position = new Vector3(1.5f, 8, 9);
        // Clearing the force first makes sure the check below sees only steering from the new
        // position, not force left over from earlier frames.
        Part("2/ArmLowerRight").appliedForce = new Vector2();
        Engine.Frames(2);
        Assert.True(Part("2/ArmLowerRight").appliedForce.y < 0);
    }

    [Fact]
    public void TouchesSteerAndPunchesHurtByTheDamageRuleWithCombos()
    {
        // A touch at x 600 should steer the player's arm right, so its applied force turns
        // positive.
        Play play = Match().Do("frames 160", "touch 600 300", "frames 5");
        Assert.True(GameController.Instance.Player.controlled);
        Assert.True(Part("1/ArmLowerRight").appliedForce.x > 0);

        play.Do("release", "contact 1/ArmLowerRight 2/Head");
        // The expected life implies the computer starts at 145 and a plain punch takes 14.
        Assert.Equal(145 - 14, Computer.Life);
        Assert.True(Play.Noticed("effect IncommingHit2") && Play.Noticed("sound punch"));
        play.Do("frames 30", "contact 1/ArmLowerRight 2/Body");
        // A second hit 30 frames later counts as combo 2 and is scaled by 1.2, so 145 − 14 − 16.8
        // = 114.2, compared to three decimals because of float rounding.
        Assert.Equal(145 - 14 - 14 * 1.2f, Computer.Life, 3);
        Assert.True(Play.Shows("Combo: 2"));

        // The reverse contact hurts the player, which should also trigger a vibration notice and
        // the "rect" overlay.
        play.Do("contact 2/ArmLowerRight 1/Head");
        Assert.True(GameController.Instance.Player.Life < GameController.Instance.Player.LifeFull);
        Assert.True(Play.Noticed("vibrate 100,500"));
        Assert.Contains(Engine.Screen, c => c.Texture == "rect");
    }

    [Fact]
    public void AKickWorksOnlyOnceChargedAndHitsHarder()
    {
        // At 200 frames the kick is not yet charged, so the touch leaves zero torque on the body.
        Play play = Match().Do("frames 200", "touch 20 200", "release");
        Assert.Equal(0, Part("1/Body").appliedTorque);

        play.Do("frames 30", "touch 20 200", "release");
        // Thirty frames later the same touch spins the body with a torque of exactly −100.
        Assert.Equal(-100, Part("1/Body").appliedTorque);
        play.Do("contact 1/LegLowerRight 2/Head");
        // A kick hits 1.5 times as hard, so 145 − 21 = 124.
        Assert.Equal(145 - 14 * 1.5f, Computer.Life, 3);
    }

    [Fact]
    public void TheEnergyBallFiresOnlyWhenReloaded()
    {
        // At 160 frames the special is not reloaded, so touching its area spawns nothing.
        Play play = Match("click #10").Do("frames 160", "touch 20 50", "release");
        Assert.False(Play.Noticed("spawned PowerBall"));

        play.Do("frames 1000", "touch 20 50", "release");
        Assert.True(Play.Noticed("spawned PowerBall"));
        Assert.False(GameController.Instance.SpecialSkill.Enabled);

        // The charge power-up touches the computer's body, so the player's special must stay
        // disabled after firing.
        PowerUp("PowerUpCharge");
        play.Do("contact 2/Body PowerUpCharge(Clone)");
        Assert.False(GameController.Instance.SpecialSkill.Enabled);
    }

    [Fact]
    public void ArmorMakesThePlayerUntouchableForSevenSeconds()
    {
        Play play = Match("click #10", "click Armor").Do("frames 1500", "touch 20 50", "release");
        Assert.True(GameController.Instance.Player.untouchable);
        play.Do("contact 2/ArmLowerRight 1/Head");
        Assert.Equal(GameController.Instance.Player.LifeFull, GameController.Instance.Player.Life);

        play.Do("frames 360");
        Assert.False(GameController.Instance.Player.untouchable);
    }

    [Fact]
    public void InvisibilityHidesThePlayerForSevenSeconds()
    {
        Play play = Match("click #10", "click Invisibility").Do("frames 1500", "touch 20 50", "release");
        Assert.True(GameController.Instance.Player.Invisible);
        Assert.True(Play.Noticed("spawned Invisibility"));
        play.Do("frames 360");
        Assert.False(GameController.Instance.Player.Invisible);
    }

    [Fact]
    public void InArcadeModeAPowerUpSpawnsAndItsContactAppliesAndRemovesIt()
    {
        Play play = Match("click #8").Do("frames 750");
        // The name of the spawned object is the second space-separated word of the first "spawned
        // PowerUp" notice.
        string powerUp = Engine.Notices.First(n => n.StartsWith("spawned PowerUp")).Split(' ')[1];
        play.Do("contact 1/Body " + powerUp);
        Assert.Null(GameObject.Find(powerUp));
        Assert.True(Play.Noticed("sound power_up"));
    }

    [Fact]
    public void ASmallPowerUpTakenWhileBigLastsItsOwnTenSeconds()
    {
        Play play = Match().Do("frames 160");
        PowerUp("PowerUpBig");
        play.Do("contact 1/Body PowerUpBig(Clone)", "frames 250");
        PowerUp("PowerUpSmall");
        play.Do("contact 1/Body PowerUpSmall(Clone)", "frames 300");
        // Small was taken 250 frames after Big, and 300 frames later the player is still shrunk,
        // so Big's expiry does not undo Small's scale.
        Assert.True(GameController.Instance.PlayersGameObjects[1].transform.localScale.x < 0.5f);
    }

    [Fact]
    public void PauseFreezesTheMatchAndAbortLeavesWithoutARecord()
    {
        Play play = Match().Do("frames 160", "click i_pause");
        Assert.True(Play.Shows("Pause"));
        Assert.Equal(0, Time.timeScale);
        play.Do("click Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameController.GameState.PLAYING, GameController.Instance.State);

        play.Do("click i_pause", "click Abort");
        Assert.Equal("Menu", Engine.SceneName);
        // Aborting must not count a game played or change the share-popup counter.
        Assert.Equal(0, PreferencesManager.LoadSingleplayerOverallProgress().gamesPlayed);
        Assert.Equal(0, Play.Saved.popupsShareCounter);
    }

    [Fact]
    public void AWinIsRecordedOnceShownAndLeadsBackToTheMenu()
    {
        Play play = Match().Do("frames 160");
        // Twelve head punches, spaced 30 frames apart, are enough to knock the computer out.
        for (int i = 0; i < 12; i++)
        {
            play.Do("contact 1/ArmLowerRight 2/Head", "frames 30");
        }
        Assert.True(Play.Shows("You won!"));
        Assert.True(Play.Shows("Max Combo:"));
        MultiplayerTournamentProgress record = PreferencesManager.LoadSingleplayerOverallProgress();
        Assert.Equal(1, record.gamesWon);
        Assert.Equal(1, record.gamesPlayed);
        // The saved report must record a duration above one, so the match time is measured, not
        // left at zero.
        Assert.True(record.gamesReports.Last().duration > 1);

        play.Do("click Continue");
        Assert.Equal("Menu", Engine.SceneName);
        // Returning to the menu passes 2 as the first screen argument.
        Assert.Equal(2, ScreenManager.Args[0]);
    }
}
