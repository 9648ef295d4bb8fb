using System.Collections.Generic;
using Infinario;

/// <summary>
/// The game's analytics. Each report sends one named event with its arguments as properties;
/// player attributes update the customer record. Both go through the Infinario SDK.
/// </summary>
public class InfinarioController
{
	private const string COMPANY_TOKEN = "YOUR_INFINARIO_COMPANY_TOKEN";

	private static InfinarioController instance;

	// Identifies this installation to the analytics server until a nickname is known.
	private string cookie = System.Guid.NewGuid().ToString();
	private string registered;

	public static InfinarioController Instance
	{
		get {
			if (instance == null) {
				instance = new InfinarioController();
			}
			return instance;
		}
	}

	/// <summary>
	/// Later events are sent for this nickname.
	/// </summary>
	public void Identify(string nick)
	{
		registered = nick;
	}

	public void ReportPlayerAttributes(string nick, float moneyTotal, float money, float gold, int lvl, int specialSkillId, float ptsXP, bool signedInGPS, bool music, bool sound, bool vibrate)
	{
		Dictionary<string, object> properties = Properties("nick", nick, "money_total", moneyTotal, "money", money, "gold", gold, "level", lvl,
			"special_skill", specialSkillId, "xp", ptsXP, "signed_in_gps", signedInGPS, "music", music, "sound", sound, "vibrate", vibrate);
		Client.Send(new CustomerCommand(COMPANY_TOKEN, cookie, nick, properties));
	}

	public void ReportUpgrade(string skill, int level) { Track("skill_upgrade", "skill", skill, "level", level); }

	public void ReportTriedEquipment(int id, string category) { Track("equipment_tried", "id", id, "category", category); }

	public void ReportWearEquipment(int id, string category) { Track("equipment_worn", "id", id, "category", category); }

	public void ReportBoughtEquipment(int id, string category, float cost, string currency)
	{
		Track("equipment_bought", "id", id, "category", category, "cost", cost, "currency", currency);
	}

	public void ReportClickedVirtualItem(string itemId, string type, string country)
	{
		Track("virtual_item_clicked", "item_id", itemId, "type", type, "country", country);
	}

	public void ReportBoughtVirtualItem(string itemId, string type, string country)
	{
		Track("virtual_item_bought", "item_id", itemId, "type", type, "country", country);
	}

	public void ReportPopupShareAccept() { Track("popup_share_accept"); }

	public void ReportPopupShareReject() { Track("popup_share_reject"); }

	public void ReportPopupShareSuccess() { Track("popup_share_success"); }

	public void ReportPopupRateAccept() { Track("popup_rate_accept"); }

	public void ReportPopupRateReject() { Track("popup_rate_reject"); }

	public void ReportStartedTournament(int tournamentId, int season) { Track("tournament_started", "tournament_id", tournamentId, "season", season); }

	public void ReportCompletedTournament(int tournamentId, int season) { Track("tournament_completed", "tournament_id", tournamentId, "season", season); }

	public void ReportMedalTournament(int tournamentId, int season) { Track("tournament_medal", "tournament_id", tournamentId, "season", season); }

	public void ReportBeltTournament(int tournamentId, int season) { Track("tournament_belt", "tournament_id", tournamentId, "season", season); }

	public void ReportStartedOnlineGame() { Track("online_game_started"); }

	public void ReportCanceledOnlineGame(string reason) { Track("online_game_canceled", "reason", reason); }

	public void ReportWonOnlineGame(string level, int lvl, int hitLvl, int defenseLvl, int specialLvl, int speedLvl, int specialSkillId, int oppLvl, int oppHitLvl, int oppDefenseLvl, int oppSpecialLvl, int oppSpeedLvl, int oppSpecialSkillId, float lifeRemaining, bool disconnected)
	{
		TrackMatch("online_game_won", level, lvl, hitLvl, defenseLvl, specialLvl, speedLvl, specialSkillId, oppLvl, oppHitLvl, oppDefenseLvl, oppSpecialLvl, oppSpeedLvl, oppSpecialSkillId, lifeRemaining, disconnected);
	}

	public void ReportLostOnlineGame(string level, int lvl, int hitLvl, int defenseLvl, int specialLvl, int speedLvl, int specialSkillId, int oppLvl, int oppHitLvl, int oppDefenseLvl, int oppSpecialLvl, int oppSpeedLvl, int oppSpecialSkillId, float lifeRemaining, bool disconnected)
	{
		TrackMatch("online_game_lost", level, lvl, hitLvl, defenseLvl, specialLvl, speedLvl, specialSkillId, oppLvl, oppHitLvl, oppDefenseLvl, oppSpecialLvl, oppSpeedLvl, oppSpecialSkillId, lifeRemaining, disconnected);
	}

	public void ReportWonFriendGame(string level, int lvl, int hitLvl, int defenseLvl, int specialLvl, int speedLvl, int specialSkillId, int oppLvl, int oppHitLvl, int oppDefenseLvl, int oppSpecialLvl, int oppSpeedLvl, int oppSpecialSkillId, float lifeRemaining, bool disconnected)
	{
		TrackMatch("friend_game_won", level, lvl, hitLvl, defenseLvl, specialLvl, speedLvl, specialSkillId, oppLvl, oppHitLvl, oppDefenseLvl, oppSpecialLvl, oppSpeedLvl, oppSpecialSkillId, lifeRemaining, disconnected);
	}

	public void ReportLostFriendGame(string level, int lvl, int hitLvl, int defenseLvl, int specialLvl, int speedLvl, int specialSkillId, int oppLvl, int oppHitLvl, int oppDefenseLvl, int oppSpecialLvl, int oppSpeedLvl, int oppSpecialSkillId, float lifeRemaining, bool disconnected)
	{
		TrackMatch("friend_game_lost", level, lvl, hitLvl, defenseLvl, specialLvl, speedLvl, specialSkillId, oppLvl, oppHitLvl, oppDefenseLvl, oppSpecialLvl, oppSpeedLvl, oppSpecialSkillId, lifeRemaining, disconnected);
	}

	public void ReportWonTrainingGame(int difficulty, string level, float lifeRemaining, bool specials, int specialSkillId, bool powerUps)
	{
		Track("training_game_won", "difficulty", difficulty, "level", level, "life_remaining", lifeRemaining, "specials", specials, "special_skill", specialSkillId, "power_ups", powerUps);
	}

	/// <summary>
	/// The caller passes the opponent's life remaining here.
	/// </summary>
	public void ReportLostTrainingGame(int difficulty, string level, float opponentLifeRemaining, bool specials, int specialSkillId, bool powerUps)
	{
		Track("training_game_lost", "difficulty", difficulty, "level", level, "opponent_life_remaining", opponentLifeRemaining, "specials", specials, "special_skill", specialSkillId, "power_ups", powerUps);
	}

	public void ReportInvitationSentGame() { Track("invitation_sent"); }

	public void ReportInvitationAcceptedGame() { Track("invitation_accepted"); }

	public void ReportInvitationDeclinedGame() { Track("invitation_declined"); }

	public void ReportInvitationErrorGame() { Track("invitation_error"); }

	private void TrackMatch(string type, string level, int lvl, int hitLvl, int defenseLvl, int specialLvl, int speedLvl, int specialSkillId, int oppLvl, int oppHitLvl, int oppDefenseLvl, int oppSpecialLvl, int oppSpeedLvl, int oppSpecialSkillId, float lifeRemaining, bool disconnected)
	{
		Track(type, "level", level, "player_level", lvl, "hit", hitLvl, "defense", defenseLvl, "special", specialLvl, "speed", speedLvl, "special_skill", specialSkillId,
			"opponent_level", oppLvl, "opponent_hit", oppHitLvl, "opponent_defense", oppDefenseLvl, "opponent_special", oppSpecialLvl, "opponent_speed", oppSpeedLvl,
			"opponent_special_skill", oppSpecialSkillId, "life_remaining", lifeRemaining, "disconnected", disconnected);
	}

	private void Track(string type, params object[] namesAndValues)
	{
		Client.Send(new EventCommand(COMPANY_TOKEN, cookie, registered, type, Properties(namesAndValues)));
	}

	private static Dictionary<string, object> Properties(params object[] namesAndValues)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		for (int i = 0; i < namesAndValues.Length; i += 2) {
			properties.Add((string)namesAndValues[i], namesAndValues[i + 1]);
		}
		return properties;
	}
}
