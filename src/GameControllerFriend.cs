/*
 * Runs a friend match as a variant of the multiplayer controller. Awake takes its whole setup from
 * ScreenManager.Args. The game-finished RPC settles the local result once, uses up one remaining
 * match, sends analytics, shows the end windows and drops the friend connection.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameControllerFriend : GameControllerMultiplayer {
    #region implemented abstract members of GameController

    public override void Awake ()
    {
        // Args slots are positional and cast directly. Slots 1 and 2 hold the enabling flags for
        // power-ups and specials, negated here. Slots 3 and 4 hold the two players, 5 the
        // id-to-player map, 6 the level name and 7 the tournament. A wrong type in any slot
        // throws.
        powerUpsDisabled = !((bool)ScreenManager.Args [1]);
        specialsDisabled = !((bool)ScreenManager.Args [2]);
        player = (GLPlayer)ScreenManager.Args [3];
        opponent = (GLPlayer)ScreenManager.Args [4];
        levelName = (string)ScreenManager.Args [6];
        report = new GameReport ();
        overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress ();
        players = (Dictionary<int, GLPlayer>)ScreenManager.Args [5];
        playersGameObjects = new Dictionary<int, GameObject> ();
        // Sets a fixed PhotonView id of 1 instead of one allocated at runtime.
        photonView.viewID = 1;
        tournament = (GLTournament)ScreenManager.Args [7];
    }

    public override void Start ()
    {
        base.Start ();
        // The window is 550 by 278 scaled by ratio and centred: its left edge is half the screen
        // width minus half its own width, 275 * ratio.
        finishWindow = new TrainingFinishWindow (new Rect (Screen.width / 2 - 275 * ratio, Screen.height / 2 - 139 * ratio, 550 * ratio, 278 * ratio), this);
    }

    [RPC] public override void RPCGameFinished(int playerId, bool disconnected)
    {
        // Any call removes the player before checking whether the match is over.
        finishedCount++;
        alivePlayers.Remove (playerId);
        if (Player.Life > 0 && alivePlayers.Count > 1) {
            return;
        }
        // A silent opponent keeps calling this after the end, so the result is set only once.
        if (state == GameState.FINISHED || state == GameState.DISCONNECTED) {
            return;
        }
        state = GameState.FINISHED;
        report.won = false;
        report.duration = Time.time - playingStartTime;
        // The local player wins only when still alive and the call was not for a disconnect.
        if (player.Life > 0 && !disconnected) {
            report.won = true;
        }

        PreferencesManager.PlayerDefinition.remainingMatches--;
        PreferencesManager.PlayerDefinition.remainingMatchesOld = PreferencesManager.PlayerDefinition.remainingMatches;
        PreferencesManager.PlayerDefinition.dateOld = DateTime.Today.Date.ToShortDateString();
        damage = 0;
        // Damage sums the life each other player lost. Two opponents left at 0.25 and 1.0 of their
        // life give 0.75 + 0 = 0.75.
        foreach (GLPlayer p in players.Values) {
            if (p.PlayerId != player.PlayerId) {
                damage+= (1f - p.LifeRatioRemaining);
            }
        }
        PreferencesManager.SavePlayerDefinition ();
        if (report.won) {
            InfinarioController.Instance.ReportWonFriendGame (levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId, opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, disconnected);
        } else {
            InfinarioController.Instance.ReportLostFriendGame (levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId, opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, disconnected);
        }
        if (report.won) {
            finishWindow.Showing = true;
        } else {
            // A loss by disconnect shows the disconnect window as well as the finish window.
            if (disconnected) {
                diconnectedWindow.Showing = true;
            }
            finishWindow.Showing = true;
        }
        FriendConnectionManager.Instance.Disconnect ();
    }
    #endregion
}
