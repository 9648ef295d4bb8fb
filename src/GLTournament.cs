/*
 * Describes one tournament: its size, the win thresholds for completing it and for earning a medal
 * or title, its price and its restriction rules. Rules are stored as an untyped ArrayList and
 * rendered to one display string. Difficulty, description, unlocked and available are not set by
 * the constructor and must be assigned afterwards.
 */
using System.Collections;

public class GLTournament
{
	public enum TournamentRule {
		NO_SKILLS,
		NO_EQUIPMENTS,
		NO_SPECIALS,
		NO_PUWER_UPS,
		NO_KICKS
	};
	public enum TournamentDifficulty {
		AMATEUR,
		SEMIPRO,
		PROFESSIONAL,
		CHAMPION
	};
	
	private int tournamentId;
	private string name;
	private int players;
	private int matches;
	private int winsToComplete;
	private int winsToGetTitle;
	private int winsToGetMedal;
	
	private bool unlocked;
	private bool available;
	
	private ArrayList rules = new ArrayList();

	private float price;

	private string description;
	
	
	private TournamentDifficulty difficulty;
	
	/// <summary>
	/// The params array is copied into the rules list one entry at a time, so calling with no rules
	/// leaves the list empty.
	/// </summary>
	public GLTournament (int tournamentId, string name, int players, int matches, int winsToComplete,  int winsToGetMedal,  int winsToGetTitle, float price, params TournamentRule[] rules)
	{
		this.tournamentId = tournamentId;
		this.name = name;
		this.players = players;
		this.matches = matches;
		this.winsToComplete = winsToComplete;
		// Goes through the property, which has the same effect as assigning the field directly.
		WinsToGetTitle = winsToGetTitle;
		this.winsToGetMedal = winsToGetMedal;
		this.price = price;
		
		foreach(TournamentRule r in rules) {
			this.rules.Add(r);
		}

	}
	


	
	public string Name {
		get {
			return this.name;
		}
		set {
			name = value;
		}
	}
	
	public int Players {
		get {
			return this.players;
		}
		set {
			players = value;
		}
	}
	
	public int Matches {
		get {
			return this.matches;
		}
		set {
			matches = value;
		}
	}
	
	public int WinsToComplete {
		get {
			return this.winsToComplete;
		}
		set {
			winsToComplete = value;
		}
	}
	
	public int WinsToGetTitle {
		get {
			return this.winsToGetTitle;
		}
		set {
			winsToGetTitle = value;
		}
	}
	
	public TournamentDifficulty Difficulty {
		get {
			return this.difficulty;
		}
		set {
			difficulty = value;
		}
	}
	
	public int TournamentId {
		get {
			return this.tournamentId;
		}
		set {
			tournamentId = value;
		}
	}
	
	public bool Unlocked {
		get {
			return this.unlocked;
		}
		set {
			unlocked = value;
		}
	}
	
	public bool Available {
		get {
			return this.available;
		}
		set {
			available = value;
		}
	}

	/// <summary>
	/// The getter returns the live list, so changes made by callers show up in GetRulesString, and
	/// the setter replaces the list outright.
	/// </summary>
	public ArrayList Rules {
		get {
			return this.rules;
		}
		set {
			rules = value;
		}
	}

	/// <summary>
	/// NO_KICKS has no case, so it and any other unmatched value render as an empty string.
	/// </summary>
	private string RuleToStr (TournamentRule r) {
		
		string s = string.Empty;
		
		switch (r) {
		case TournamentRule.NO_SKILLS:
			s = "no skills";
			break;
		case TournamentRule.NO_EQUIPMENTS:
			s = "no assets";
			break;
		case TournamentRule.NO_SPECIALS:
			s = "no specials";
			break;
		case TournamentRule.NO_PUWER_UPS:
			s = "no power-ups";
			break;
		}
		
		return s;
	}

	/// <summary>
	/// Each rule is followed by three spaces after a leading space, so NO_SKILLS and NO_SPECIALS
	/// give " no skills   no specials   ".
	/// </summary>
	public string GetRulesString () {
		string s = " ";
		
		foreach (TournamentRule r in this.rules) {
			s += this.RuleToStr(r) + "   ";
		}

		// An empty rule list yields " -" instead of a lone space.
		if(rules.Count == 0){
			s=" -";
		}

		return s;
	}

	public int WinsToGetMedal {
		get {
			return this.winsToGetMedal;
		}
		set {
			winsToGetMedal = value;
		}
	}

	public float Price {
		get {
			return this.price;
		}
		set {
			price = value;
		}
	}

	public string Description {
		get {
			return this.description;
		}
		set {
			description = value;
		}
	}
}
