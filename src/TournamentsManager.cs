/*
 * Builds the list of six tournaments, each with an id, a name, numeric settings and a rule set,
 * and returns a fresh list on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentsManager {

    public static List<GLTournament> AvailableTournaments()
    {
        List<GLTournament> tournaments = new List<GLTournament>();
        // An empty rule array means the tournament runs with no restrictions, as for ids 3, 4 and
        // 6.
        tournaments.Add(new GLTournament(1, "District IX", 2, 6, 2,3, 5, 0f, new GLTournament.TournamentRule[] {GLTournament.TournamentRule.NO_PUWER_UPS}));
        tournaments.Add(new GLTournament(2, "Socialist House", 2, 7, 3, 4, 6, 30f, new GLTournament.TournamentRule[] { GLTournament.TournamentRule.NO_PUWER_UPS }));
        tournaments.Add(new GLTournament(3, "Dockyard", 2, 8, 4, 5, 7, 60f, new GLTournament.TournamentRule[] { }));
        tournaments.Add(new GLTournament(4, "Power Plant", 2, 9, 5, 6, 8, 60f, new GLTournament.TournamentRule[] { }));
        tournaments.Add(new GLTournament(5, "E Tournament", 2, 10, 6, 7, 9, 75f, new GLTournament.TournamentRule[] { GLTournament.TournamentRule.NO_PUWER_UPS, GLTournament.TournamentRule.NO_SKILLS, GLTournament.TournamentRule.NO_KICKS }));
        tournaments.Add(new GLTournament(6, "F Tournament", 2, 10, 7, 8, 10, 2000f, new GLTournament.TournamentRule[] { }));
        
        // Descriptions are set by list position, so only the first three tournaments get one, and
        // reordering the Add calls moves them to other tournaments.
        tournaments[0].Description = "An ideal place for novices. Learn kicking technique and earn skills.";
        tournaments[1].Description = "An abandoned concrete neighborhood.";
        tournaments[2].Description = "Early morning in dockyard. Do not get surprised by power-ups.";

        return tournaments;
    }
}
