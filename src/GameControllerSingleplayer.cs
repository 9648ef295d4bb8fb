/*
 * Runs a single-player match between the local fighter, which has player id 1, and
 * computer-controlled fighters. Awake unpacks the match settings from ScreenManager.Args. Start
 * spawns a fighter for each entry in players through Ready, then builds the finish and pause
 * windows. GameFinished records the result into the saved overall progress and shows the finish
 * window. Hits, kicks and power-up effects reach fighter objects through SendMessage, found in
 * playersGameObjects by player id or by their tag, which Ready sets to the id as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameControllerSingleplayer : GameController
{
    /// <summary>
    /// Created in Start; OnGUI opens it when the pause button is pressed and draws it while its
    /// Showing flag is set.
    /// </summary>
    private SingleplayerPauseWindow pauseWindow;

    public GameControllerSingleplayer()
    {
    }

    public override void Awake()
    {
        // Argument slots read here: 1 the local player, 2 the id-to-player map, 3 and 4 whether
        // specials and power-ups are on, 5 the level name.
        player = (GLPlayer)ScreenManager.Args[1];
        report = new GameReport();

        // Loaded once per match; GameFinished appends to it and saves it.
        overallProgress = PreferencesManager.LoadSingleplayerOverallProgress();

        players = (Dictionary<int, GLPlayer>)ScreenManager.Args[2];

        // The arguments carry enabled flags, so they are negated into the disabled fields: slot 4
        // feeds power-ups and slot 3 feeds specials.
        powerUpsDisabled = !(bool)ScreenManager.Args[4];
        specialsDisabled = !(bool)ScreenManager.Args[3];

        // Starts empty; the hit and power-up methods look fighter objects up here by player id.
        playersGameObjects = new Dictionary<int, GameObject>();

        // Sent along with the win or loss report in GameFinished.
        levelName = (string)ScreenManager.Args[5];
    }

    public override void Start()
    {
        // Ready must run before the special-skill lookup, because Ready is what assigns
        // playerGameObject.
        base.Start();

        Ready();

        specialSkill = playerGameObject.GetComponent<SpecialSkillScript>().SpecialSkillActivator;

        // Both windows are centred: the left edge is half the screen width minus half the window
        // width, e.g. ratio 1 on a 1920-wide screen puts the finish window at 960 - 275 = 685.
        finishWindow = new TrainingFinishWindow(new Rect(Screen.width / 2 - 275 * ratio, Screen.height / 2 - 139 * ratio,
            550 * ratio, 278 * ratio), this);
        pauseWindow = new SingleplayerPauseWindow(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 177 * ratio,
            280 * ratio, 355 * ratio), this);
    }

    public override void Ready()
    {
        foreach (GLPlayer plr in players.Values)
        {
            // Set before Instantiate so it already holds this player's id while Unity runs the new
            // object's Awake methods.
            ongoingInstantiationPlayerId = plr.PlayerId;

            // Id 1 gets the human-controlled prefab; every other id gets the computer prefab.
            if (plr.PlayerId == 1)
            {
                // Fighters are spaced 3 units apart and centred on x = 0: with two players, id 1
                // lands at 3 - 3 - 1.5 = -1.5 and id 2 at 6 - 3 - 1.5 = 1.5, all at depth 9.
                playerGameObject = (GameObject)Instantiate(Resources.Load("RagdollPhotonPlayer4", typeof(GameObject)),
                    new Vector3(plr.PlayerId * 3 - players.Count * 1.5f - 1.5f, 0, 9), default(Quaternion));

                // The tag holds the id as text; the power-up methods parse it back to tell the
                // picker from the others.
                playerGameObject.tag = plr.PlayerId.ToString();
                playerGameObject.SendMessage("SetPlayer", plr);

                RagdollScript rs = playerGameObject.GetComponent<RagdollScript>();
                rs.PlayerId = plr.PlayerId;
            }
            else
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("RagdollPhotonComputer4", typeof(GameObject)),
                   new Vector3(plr.PlayerId * 3 - players.Count * 1.5f - 1.5f, 0, 9), default(Quaternion));

                go.tag = plr.PlayerId.ToString();
                go.SendMessage("SetPlayer", plr);

                RagdollScript rs = go.GetComponent<RagdollScript>();
                rs.PlayerId = plr.PlayerId;

                // The computer gets playerGameObject as it stands at this point of the loop, and
                // Player as its opponent.
                ComputerScript comp = go.GetComponent<ComputerScript>();
                comp.OpponentGameObject = playerGameObject;
                comp.PlayerGameObject= go;
                comp.Player = plr;
                comp.Opponent = Player;
            }
        }

        // Play starts only once every fighter has been created.
        state = GameState.PLAYING;
    }

    public override void GameFinished(int playerId)
    {
        // A second call after the match has ended stops here, so the result is recorded and saved
        // only once.
        if (state == GameState.FINISHED)
        {
            return;
        }

        state = GameState.FINISHED;
        // Duration runs from playingStartTime to now, in seconds of game time.
        report.duration = Time.time - playingStartTime;
        // The match counts as won only while the local player has life left; otherwise report.won
        // keeps the value the fresh report had.
        if (player.Life > 0)
        {
            report.won = true;
        }
        report.healthRemaining = player.Life;

        List<GameReport> reports = new List<GameReport>();
        progress = overallProgress;

        // With no earlier reports the list starts empty, so the first real report comes first.
        if (progress.gamesReports == null)
        {
            progress.gamesReports = new GameReport[0];
        }

        // Earlier reports keep their order and the new one goes last, so the saved array grows by
        // one per finished match.
        reports.AddRange(progress.gamesReports);
        reports.Add(report);

        progress.gamesReports = reports.ToArray();

        // Streaks: a win after a win extends gamesWonInRow (2 becomes 3), while a win after a loss
        // restarts it at 1. The loss branch mirrors this with gamesLostInRow and leaves the win
        // streak as it is.
        if (report.won)
        {
            progress.gamesWon++;
            if (progress.lastGameWon)
            {
                progress.gamesWonInRow++;
            }
            else
            {
                progress.gamesWonInRow = 1;
            }
            progress.lastGameWon = true;
            soundScript.PlayWonSound();

            // The win report carries the local player's remaining life ratio; the loss report
            // below carries the opponent's instead.
            InfinarioController.Instance.ReportWonTrainingGame(opponent.DifficultyLvl, levelName,
                player.LifeRatioRemaining, !SpecialsDisabled, player.SpecialSkillId, !powerUpsDisabled);
        }
        else
        {
            progress.gamesLost++;
            if (!progress.lastGameWon)
            {
                progress.gamesLostInRow++;
            }
            else
            {
                progress.gamesLostInRow = 1;
            }
            progress.lastGameWon = false;
            soundScript.PlayLostSound();

            InfinarioController.Instance.ReportLostTrainingGame(opponent.DifficultyLvl, levelName,
                opponent.LifeRatioRemaining, !SpecialsDisabled, player.SpecialSkillId, !powerUpsDisabled);
        }

        // Both played counters rise on every recorded finish, win or loss.
        progress.gamesPlayed++;
        progress.gamesPlayedFinished++;

        // Saved before the finish window opens, so the stored progress already includes this match
        // when the window appears.
        PreferencesManager.SaveSingleplayerOverallProgress(progress);

        finishWindow.Showing = true;
    }

    public override void CloseGame()
    {
        // After a win the menu is loaded with argument 2, otherwise without arguments.
        if (report.won)
        {
            ScreenManager.LoadLevel("Menu", new object[] { 2 });
        }
        else
        {
            ScreenManager.LoadLevel("Menu");
        }
    }

    public override void IncommingHit(int playerId, Vector2 position, bool kick)
    {
        // The base handling runs first; after it, only computer fighters (any id other than 1)
        // also get the IncommingHit message.
        base.IncommingHit(playerId, position, kick);

        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);

        if (playerId != 1)
        {
            go.SendMessage("IncommingHit");
        }
    }

    public override void OutgoingHit(int playerId, Vector2 position, bool kick)
    {
        // Same order as IncommingHit: base handling first, then the message goes only to computer
        // fighters.
        base.OutgoingHit(playerId, position, kick);

        GameObject go = null;
        playersGameObjects.TryGetValue(playerId, out go);

        if (playerId != 1)
        {
            go.SendMessage("OutgoingHit");
        }
    }

    public override void MakeKickClockwise()
    {
        // A kick needs a charge; without one the call is ignored.
        if (!player.isKickCharged())
        {
            return;
        }

        // The charge is spent and IsKicking is set even when control is disabled; only the kick
        // message and sound depend on ControlEnabled. Recharge later sets kickDeltaTime to 10.
        player.kickDeltaTime = 0;
        
        player.IsKicking = true;

        if (player.ControlEnabled)
        {
            playerGameObject.SendMessage("MakeKickClockwise");

            soundScript.PlayKickSound();
        }
    }

    public override void MakeKickCounterClockwise()
    {
        // Same steps as MakeKickClockwise, with the opposite rotation message.
        if (!player.isKickCharged())
        {
            return;
        }

        player.kickDeltaTime = 0;

        player.IsKicking = true;

        if (player.ControlEnabled)
        {
            playerGameObject.SendMessage("MakeKickCounterClockwise");

            soundScript.PlayKickSound();
        }
    }

    public override void FireSpecialSkill()
    {
        // Only the local fighter's skill is fired here, and only while control is enabled.
        if (player.ControlEnabled)
        {
            playerGameObject.SendMessage("FireSpecialSkill");
        }
    }

    public override void RecoverLife(GLPlayer player)
    {
        // Adds a fifth of full life, capped at full: with LifeFull 100 and Life 90 the result is
        // min(110, 100) = 100.
        player.Life = Mathf.Min(player.Life + 0.2f * player.LifeFull, player.LifeFull);

        GameObject go = null;
        playersGameObjects.TryGetValue(player.PlayerId, out go);

        // The object is sent the fraction of life lost, not the life itself: 0 at full life, 0.5
        // at half.
        go.SendMessage("LifeChanged", 1 - (player.Life / player.LifeFull));

        if (IsPlayerOfClient(player))
        {
            soundScript.PlayPowerUpGreenSound();
        }
    }

    public override void Recharge(GLPlayer player)
    {
        // Restores the kick timer that each kick resets to 0.
        player.kickDeltaTime = 10f;

        // specialSkill is the local player's, so only the local player's pickup enables it.
        if (specialSkill != null && IsPlayerOfClient(player))
        {
            specialSkill.Enabled = true;
        }

        if (IsPlayerOfClient(player))
        {
            soundScript.PlayPowerUpGreenSound();
        }
    }

    public override void SetHeavy(GLPlayer player, bool others)
    {
        // With others set, every fighter except the picker is made heavy. The sound is green when
        // the local player picked it up and red when an opponent did.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (Int32.Parse(go.tag) != player.PlayerId)
                {
                    go.SendMessage("SetHeavy");
                }
            }

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpGreenSound();
            }
            else
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
        else
        {
            // Without others, the effect lands on the picker itself, and the red sound plays if
            // that is the local player.
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);

            go.SendMessage("SetHeavy");

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void SetFlexible(GLPlayer player, bool others)
    {
        // Same routing and sounds as SetHeavy.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (Int32.Parse(go.tag) != player.PlayerId)
                {
                    go.SendMessage("SetFlexible");
                }
            }

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpGreenSound();
            }
            else
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
        else
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);

            go.SendMessage("SetFlexible");

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void SetBig(GLPlayer player, bool others)
    {
        // Unlike the other effects, SetBig plays no sound when it targets the others, and the
        // green sound when the local player grows itself.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (Int32.Parse(go.tag) != player.PlayerId)
                {
                    go.SendMessage("SetBig");
                }
            }
        }
        else
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);

            go.SendMessage("SetBig");

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpGreenSound();
            }
        }
    }

    public override void SetSmall(GLPlayer player, bool others)
    {
        // Same routing and sounds as SetHeavy.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (Int32.Parse(go.tag) != player.PlayerId)
                {
                    go.SendMessage("SetSmall");
                }
            }

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpGreenSound();
            }
            else
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
        else
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);

            go.SendMessage("SetSmall");

            if (IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void SetSwitchedControl(GLPlayer player, bool others)
    {
        // Routed like SetHeavy, but with no sound.
        if (others)
        {
            foreach (GameObject go in playersGameObjects.Values)
            {
                if (Int32.Parse(go.tag) != player.PlayerId)
                {
                    go.SendMessage("SetSwitchedControl");
                }
            }
        }
        else
        {
            GameObject go = null;
            playersGameObjects.TryGetValue(player.PlayerId, out go);

            go.SendMessage("SetSwitchedControl");
        }
    }

    public override GameObject FirePowerBall(GLPlayer player)
    {
        // The ball spawns at the firing player's position with no rotation. The owner's fighter
        // object is told about it through PowerBallBlown, and the ball is returned to the caller
        // so it can be passed to DestroyPowerBall later.
        GameObject powerBall = (GameObject)Instantiate(Resources.Load("PowerBall", typeof(GameObject)), player.Position,
                    default(Quaternion));

        GameObject go = null;
        playersGameObjects.TryGetValue(player.PlayerId, out go);

        go.SendMessage("PowerBallBlown", powerBall);

        return powerBall;
    }

    public override void DestroyPowerBall(GameObject powerBall)
    {
        Destroy(powerBall);
    }

    public override void OnGUI()
    {
        base.OnGUI();

        // The empty label draws only labelRightStyle, as a backdrop behind the pause button in the
        // bottom-right corner.
        GUI.Label(new Rect(Screen.width - 110 * ratio, Screen.height - 65 * ratio, 134 * ratio, 70 * ratio), string.Empty, labelRightStyle);
        if (GUI.Button(new Rect(Screen.width - 67 * ratio, Screen.height - 58 * ratio, 57 * ratio, 48 * ratio), i_pause))
        {
            // A time scale of 0 stops time-scaled updates and physics until something sets it
            // again.
            state = GameState.PAUSED;
            Time.timeScale = 0;
            pauseWindow.Showing = true;
        }

        if (pauseWindow != null && pauseWindow.Showing)
        {
            pauseWindow.drawOnGUI();
        }
    }
}
