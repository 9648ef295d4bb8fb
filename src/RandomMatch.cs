/*
 * Settles a match without playing it: Play draws a random remaining health and records the result
 * at once. GameFinished counts the game in both the given tournament's progress and the overall
 * progress. It then uses up one remaining match, adds reward and XP to the player definition and
 * saves it. UpdateTournamentProgress appends the report, updates the win and loss counters and
 * streaks, and saves each progress record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomMatch
{
    protected GameReport report;
    private MultiplayerTournamentProgress progress;
    private MultiplayerTournamentProgress overallProgress;
    private GLTournament tournament;

    public RandomMatch()
    {
    }

    public void Play(int tournamentId, MultiplayerTournamentProgress progress, GLTournament tournament)
    {
        // A positive value is a win. The ratio life/200 lies in [−1, 1]; for example, life 50
        // gives 0.25.
        float life = UnityEngine.Random.Range(-200f, 200f);
        report = new GameReport();
        this.progress = progress;
        this.tournament = tournament;
        // GameFinished reads tournament.TournamentId, so the tournament passed to Play must not be
        // null.
        overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();

        // start immediate match
        GameFinished(life, life/200);

        Debug.Log("HEALTH: "+life);
    }


    #region => GAME  RESULTS => SAVING

    public void GameFinished(float life, float lifeRatio)
    {
        // create report
        report.duration = 0;
        if (life > 0)
        {
            report.won = true;
        }
        report.healthRemaining = life;

        // update progress and money
        UpdateTournamentProgress(progress, report, tournament);
        UpdateTournamentProgress(overallProgress, report, null);


        PreferencesManager.PlayerDefinition.remainingMatches--;
        PreferencesManager.PlayerDefinition.remainingMatchesOld = PreferencesManager.PlayerDefinition.remainingMatches;

        DateTime time = DateTime.Now;
        PreferencesManager.PlayerDefinition.dateOld = DateTime.Today.Date.ToShortDateString();

        // update reward if player won
        if (report.won)
        {
            float reward = GLRewardCalculator.calculateReward(tournament.TournamentId, report.duration, lifeRatio, 3, 3);
            PreferencesManager.PlayerDefinition.money += reward;
            PreferencesManager.PlayerDefinition.moneyTotal += reward;
        }

        // The opponent's health mirrors the player's, so a loss at −30 gives the opponent 30.
        float opponentHealth = -life;

        float xpPoints = GLRewardCalculator.calculateXpPoints(tournament.TournamentId, report.duration, lifeRatio, opponentHealth, 3, 3);
                    
        PreferencesManager.PlayerDefinition.ptsXP += xpPoints;

        // save player definition
        PreferencesManager.SavePlayerDefinition();
    }

    private void UpdateTournamentProgress(MultiplayerTournamentProgress progress, GameReport report, GLTournament tournament)
    {
        // The report array is rebuilt one element longer on each call; a null array on a fresh
        // record counts as empty.
        List<GameReport> reports = new List<GameReport>();
        if (progress.gamesReports == null)
        {
            progress.gamesReports = new GameReport[0];
        }
        reports.AddRange(progress.gamesReports);
        reports.Add(report);
        progress.gamesReports = reports.ToArray();

        if (report.won)
        {
            progress.gamesWon++;
            // A win after a win extends gamesWonInRow, and a win after a loss restarts it at 1;
            // losses update gamesLostInRow the same way.
            if (progress.lastGameWon)
            {
                progress.gamesWonInRow++;
            }
            else
            {
                progress.gamesWonInRow = 1;
            }
            progress.lastGameWon = true;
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
        }

        progress.gamesPlayed++;
        progress.gamesPlayedFinished++;
        if (tournament != null && progress.gamesPlayed == tournament.Matches)
        {
        }

        // Both records go through the tournament save, so each is stored under "Tournament"
        // followed by its own tournamentId.
        PreferencesManager.SaveMultiplayerTournamentProgress(progress);
    }

    #endregion
}
