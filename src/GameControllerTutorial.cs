using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial match, one stage per scene: a training fight against a computer, with the intro window
/// on the first stage and the stage's window before play. Once the stage's action is done the next
/// stage is saved and loaded through the tutorial loading screen; after the last one the closing
/// window shows.
/// </summary>
public class GameControllerTutorial : GameControllerSingleplayer
{
    public const int LAST_STAGE = 4;

    private int stage;
    private bool showIntro;
    private Tutorial0Window introWindow;
    private Tutorial1Window stageWindow;

    public override void Awake()
    {
        // Args: 0 game type, 1 the tutorial fighter, 2 the players, 3 and 4 whether kicks and
        // specials stay off (each is on in its own stage only), 5 the stage, 6 whether to show the
        // intro.
        player = (GLPlayer)ScreenManager.Args[1];
        players = (Dictionary<int, GLPlayer>)ScreenManager.Args[2];
        kicksDisabled = (bool)ScreenManager.Args[3];
        specialsDisabled = (bool)ScreenManager.Args[4];
        stage = (int)ScreenManager.Args[5];
        showIntro = (bool)ScreenManager.Args[6];
        powerUpsDisabled = true;
        report = new GameReport();
        playersGameObjects = new Dictionary<int, GameObject>();
        levelName = "Tutorial" + stage;

        // The loading screen sends only the tutorial fighter, so the opponent is made here.
        GLPlayer computer = new GLPlayer(2, 1, 1, 1, 1, Color.grey, Color.black, 0, 0, 0, 0, 0, "OPPONENT");
        computer.DifficultyLvl = 1;
        players.Add(computer.PlayerId, computer);
    }

    public override void Start()
    {
        base.Start();

        // Play starts only from the stage window's OK.
        state = GameState.WAITING;

        introWindow = new Tutorial0Window(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 139 * ratio, 280 * ratio, 278 * ratio));
        introWindow.Showing = showIntro;
        stageWindow = new Tutorial1Window(new Rect(Screen.width / 2 - 275 * ratio, Screen.height / 2 - 172 * ratio, 550 * ratio, 345 * ratio),
            this, Caption(stage), Text(stage), (Texture2D)Resources.Load(Image(stage), typeof(Texture2D)));
        stageWindow.Showing = true;
        finishWindow = new Tutorial2Window(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 139 * ratio, 280 * ratio, 278 * ratio));
    }

    public override void Update()
    {
        base.Update();

        if (state == GameState.PLAYING && IsStageDone(stage, player, specialSkill))
        {
            StageCompleted();
        }
    }

    /// <summary>
    /// What ends each stage: the player's own punch that lands, a combo of two, a kick that lands, the special fired.
    /// </summary>
    private static bool IsStageDone(int stage, GLPlayer player, GLSpecialSkill specialSkill)
    {
        switch (stage)
        {
            case 1:
                return player.MaxCombo > 0;
            case 2:
                return player.MaxCombo >= 2;
            case 3:
                return player.Kicks > 0;
            default:
                return specialSkill != null && specialSkill.Fired;
        }
    }

    private void StageCompleted()
    {
        state = GameState.FINISHED;
        PreferencesManager.PlayerDefinition.tutorialStage = stage + 1;
        PreferencesManager.SavePlayerDefinition();

        if (stage < LAST_STAGE)
        {
            ScreenManager.LoadLevel("LoadingScreenTutorial");
        }
        else
        {
            finishWindow.Showing = true;
        }
    }

    /// <summary>
    /// A knockout ends the stage too: won, it counts as done; lost, the stage is played again.
    /// </summary>
    public override void GameFinished(int playerId)
    {
        if (state == GameState.FINISHED)
        {
            return;
        }

        if (player.Life > 0)
        {
            StageCompleted();
        }
        else
        {
            state = GameState.FINISHED;
            ScreenManager.LoadLevel("LoadingScreenTutorial");
        }
    }

    public override void OnGUI()
    {
        base.OnGUI();

        // The intro comes first; the stage's window shows once it is closed.
        if (introWindow.Showing)
        {
            introWindow.drawOnGUI();
        }
        else if (stageWindow.Showing)
        {
            stageWindow.drawOnGUI();
        }
    }

    private static string Caption(int stage)
    {
        switch (stage)
        {
            case 1: return "Punch";
            case 2: return "Combo";
            case 3: return "Kick";
            default: return "Special";
        }
    }

    private static string Text(int stage)
    {
        switch (stage)
        {
            case 1: return "Touch the screen and drag to move your fist. Hit the opponent's head or body.";
            case 2: return "Hit the opponent twice in a row to make a combo. A combo hits harder.";
            case 3: return "When the ring at the side is full, touch it to kick. Land a kick on the opponent.";
            default: return "When the ring at the bottom left is full, touch it to fire your special skill.";
        }
    }

    private static string Image(int stage)
    {
        switch (stage)
        {
            case 1:
            case 2: return "Icons/i_attack";
            case 3: return "Icons/i_kick";
            default: return "Icons/i_special";
        }
    }
}
