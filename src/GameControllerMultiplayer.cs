/*
 * Runs a networked match on top of the shared game controller. Setup data comes from
 * ScreenManager.Args, and gameplay events are mirrored to the other peers through Photon RPCs. The
 * peer whose local player id is 1 acts as game server: once every peer has called RPCReady it
 * spawns all ragdolls, and it alone drives kicks, special skills and some power-ups on them, while
 * the other peers only play sounds or update stats. Each peer sends a heartbeat every half second
 * and counts how long each opponent has been silent. RPCGameFinished settles the result once, then
 * records progress, rewards and XP, saves them and shows a result window; Update disconnects one
 * second later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameControllerMultiplayer : GameController
{
    #region Variables

    /// <summary>
    /// Seconds since the last heartbeat RPC was sent; Update resets it once it reaches 0.5.
    /// </summary>
    private float lastAliveInfoSent = 0;
    private float lastAliveInfoReceived = 0;

    /// <summary>
    /// Photon socket-receive timestamp captured in Start. Update adds the milliseconds since level
    /// load to it to estimate the current network clock.
    /// </summary>
    private int firstTimestamp;

    private GamePlayErrorWindow errorWindow;

    #endregion

    public GameControllerMultiplayer()
    {

    }

    #region Base Click Handlers

    public override void Awake()
    {
        // Args must hold, at indices 1 to 6, the tournament, progress, local player, opponent,
        // id-to-player map and level name, in that order, or these casts throw; index 0 is not
        // read here.
        tournament = (GLTournament)ScreenManager.Args[1];
        progress = (MultiplayerTournamentProgress)ScreenManager.Args[2];
        player = (GLPlayer)ScreenManager.Args[3];
        opponent = (GLPlayer)ScreenManager.Args[4];
        levelName = (string)ScreenManager.Args[6];
        this.report = new GameReport();
        // Loaded separately so that each finished game is recorded into both this tournament's
        // progress and the overall progress.
        this.overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();

        this.players = (Dictionary<int, GLPlayer>) ScreenManager.Args[5];

        playersGameObjects = new Dictionary<int, GameObject>();

        // A fixed view id gives the controller the same id on every peer, so RPCs sent by method
        // name reach its counterpart.
        photonView.viewID = 1;

        this.globalRulesActive = true;
        // Rules only switch these flags on; any other rule leaves them as they are.
        foreach (GLTournament.TournamentRule rule in tournament.Rules)
        {
            if (rule == GLTournament.TournamentRule.NO_SPECIALS)
            {
                specialsDisabled = true;
            }
            else if(rule == GLTournament.TournamentRule.NO_KICKS)
            {
                kicksDisabled = true;
            }
            else if (rule == GLTournament.TournamentRule.NO_PUWER_UPS)
            {
                powerUpsDisabled = true;
            }
        }
    }

    public override void Start()
    {
        base.Start();
        // Each window is centred by subtracting half its scaled size, e.g. the 280x345 ready
        // window at ratio 1 starts at width/2−140, height/2−172.
        readyWindow = new ReadyWindow(new Rect(Screen.width / 2 - 140 * ratio, Screen.height / 2 - 172 * ratio, 280 * ratio, 345 * ratio), player, opponent, this);
        wonWindow = new WonWindow(new Rect(Screen.width / 2 - 275f * ratio, Screen.height / 2 - 172f * ratio, 550f * ratio, 345f * ratio), this);
        lostWindow = new LostWindow(new Rect(Screen.width / 2 - 275f * ratio, Screen.height / 2 - 172f * ratio, 550f * ratio, 345f * ratio), this);
        diconnectedWindow = new DisconnectedWindow(new Rect(Screen.width / 2 - 140f * ratio, Screen.height / 2 - 139f * ratio, 280f * ratio, 278f * ratio));
        errorWindow = new GamePlayErrorWindow(new Rect(Screen.width / 2 - 140f * ratio, Screen.height / 2 - 139f * ratio, 280f * ratio, 278f * ratio), this);

        // Read once here so Update can compare elapsed local time with the latest receive
        // timestamp.
        firstTimestamp = PhotonNetwork.networkingPeer.TimestampOfLastSocketReceive;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public override void Ready()
    {
        // Only the first press counts: leaving WAITING stops a repeated call from counting this
        // peer twice in PlayersReadyCount.
        if (this.state == GameState.WAITING)
        {
            this.state = GameState.READY;
            // Called locally and also sent to the others, so every peer's ready count includes
            // this peer.
            RPCReady();
            photonView.RPC("RPCReady", PhotonTargets.Others, new object[] { });
        }
    }

    public override void GameStarted()
    {
        base.GameStarted();

        GameObject playerGameObject;
        // If no ragdoll is registered under the local id, playerGameObject becomes null and the
        // special skill activator is left unset.
        this.playersGameObjects.TryGetValue(this.player.PlayerId, out playerGameObject);
        this.playerGameObject = playerGameObject;
        if (playerGameObject != null)
        {
            SpecialSkillScript specialSkillScript = playerGameObject.GetComponent<SpecialSkillScript>();
            this.specialSkill = specialSkillScript.SpecialSkillActivator;
        }
    }

    public override void GameFinished(int playerId)
    {
        // Sent to the others and then run locally, so every peer removes the same player from
        // alivePlayers.
        photonView.RPC("RPCGameFinished", PhotonTargets.Others, new object[] { playerId, false });
        RPCGameFinished(playerId, false);
    }

    public override void CloseGame()
    {
        // Disconnects before leaving; after a win the menu is loaded with the argument 2.
        PhotonNetwork.Disconnect();

        if (this.report.won)
        {
            ScreenManager.LoadLevel("Menu", new object[] { 2 });
        }
        else
        {
            ScreenManager.LoadLevel("Menu");
        }
    }

    #endregion

    #region Player Actions Click handlers

    public override void MakeKickClockwise()
    {
        // A kick needs a charge; the local charge timer is reset at once, and the All target makes
        // this peer's own RPC handler run too.
        if (!player.isKickCharged())
            return;

        player.kickDeltaTime = 0;
        player.IsKicking = true;
        photonView.RPC("RPCMakeKickClockwise", PhotonTargets.All, new object[] { player.PlayerId });

        soundScript.PlayKickSound();
    }

    public override void MakeKickCounterClockwise()
    {
        if (!player.isKickCharged())
            return;

        player.kickDeltaTime = 0;
        player.IsKicking = true;
        photonView.RPC("RPCMakeKickCounterClockwise", PhotonTargets.All, new object[] { player.PlayerId });

        soundScript.PlayKickSound();
    }

    #region Opponents Update RPC

    public override void UpdatePlayerLife(int playerId, float lifeOpp)
    {
        // Applies the life value locally through base, then RPCUpdatePlayerLife sets the same
        // value on the other peers.
        base.UpdatePlayerLife(playerId, lifeOpp);
        photonView.RPC("RPCUpdatePlayerLife", PhotonTargets.Others, new object[] { playerId, lifeOpp });
    }

    public override void UpdatePlayerCombo(int playerId, int combo)
    {
        // Combo is only sent here, not applied locally; callers such as HitManager set
        // player.Combo before calling.
        photonView.RPC("RPCUpdatePlayerCombo", PhotonTargets.Others, new object[] { playerId, combo });
    }

    #endregion

    public override void FireSpecialSkill()
    {
        // The local ragdoll fires only while control is enabled, but the RPC is sent to All either
        // way, and its handler fires the skill again on the server.
        if (player.ControlEnabled)
        {
            playerGameObject.SendMessage("FireSpecialSkill");
        }

        photonView.RPC("RPCFireSpecialSkill", PhotonTargets.All, new object[] { player.PlayerId });
    }

    public override void DefenseHit(Vector2 position)
    {
        // Hit effects are broadcast to All, including this peer, so each peer runs the base effect
        // once, through the RPC handler.
        photonView.RPC("RPCDefenseHit", PhotonTargets.All, new object[] { position });
    }

    public override void IncommingHit(int playerId, Vector2 position, bool kick)
    {
        photonView.RPC("RPCIncommingHit", PhotonTargets.All, new object[] { playerId, position, kick });
    }

    public override void OutgoingHit(int playerId, Vector2 position, bool kick)
    {
        photonView.RPC("RPCOutgoingHit", PhotonTargets.All, new object[] { playerId, position, kick });
    }

    #endregion

    #region RPCs

    /// <summary>
    /// Runs whenever a player dies, times out or the app pauses, either locally or by RPC. Each
    /// call removes that player from alivePlayers, and the outcome is settled only when the local
    /// player is dead or at most one player is left.
    /// </summary>
    [RPC]
    public virtual void RPCGameFinished(int playerId, bool disconnected)
    {
        finishedCount++;
        alivePlayers.Remove(playerId);

        // With three players, one death leaves two alive, so a local player who still has life
        // returns here; with two players, any finish goes on.
        if (Player.Life > 0 && alivePlayers.Count > 1)
            return;

        // Guards against a second finish, so progress, money and XP are recorded at most once per
        // match.
        if (state == GameState.FINISHED || state == GameState.DISCONNECTED)
            return;

        state = GameState.FINISHED;

        this.report.duration = Time.time - playingStartTime;

        // A finish caused by a disconnect never counts as a win, even with life left.
        if (player.Life > 0 && !disconnected)
        {
            report.won = true;  
        }

        report.healthRemaining = player.Life ;

        this.UpdateTournamentProgress(this.progress, this.report, this.tournament);
        this.UpdateTournamentProgress(this.overallProgress, this.report, null);
        // Each finished match uses up one remaining match; the count and today's date are also
        // copied into the Old fields.
        PreferencesManager.PlayerDefinition.remainingMatches--;
        PreferencesManager.PlayerDefinition.remainingMatchesOld = PreferencesManager.PlayerDefinition.remainingMatches;

        PreferencesManager.PlayerDefinition.dateOld = DateTime.Today.Date.ToShortDateString();

        if (report.won)
        {
            // A reward is paid only on a win and is added to both current and total money.
            this.reward = GLRewardCalculator.calculateReward(tournament.TournamentId, report.duration,
                player.LifeRatioRemaining,
                player.MaxCombo,
                player.Kicks);

            PreferencesManager.PlayerDefinition.money += this.reward;
            PreferencesManager.PlayerDefinition.moneyTotal += this.reward;
        }     

        // Damage dealt is the sum of the life ratio lost by every other player, e.g. one opponent
        // left at 30% life adds 0.7.
        this.damage = 0f;
        foreach (GLPlayer otherPlayer in players.Values)
        {
            if (otherPlayer.PlayerId != this.player.PlayerId)
                this.damage += (1 - otherPlayer.LifeRatioRemaining);
        }
        this.xpPoints = GLRewardCalculator.calculateXpPoints(this.tournament.TournamentId, this.report.duration,
           this.player.LifeRatioRemaining,
           this.damage,
           this.player.MaxCombo,
           this.player.Kicks);

        // XP is still calculated but is zeroed for a disconnected finish.
        if (disconnected)
        {
            this.xpPoints = 0;
        }

        PreferencesManager.PlayerDefinition.ptsXP += this.xpPoints;

        // One save after money, match count and XP have all changed, so they are stored together.
        PreferencesManager.SavePlayerDefinition();

        if (report.won)
        {
            InfinarioController.Instance.ReportWonOnlineGame(levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId, opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl,opponent.SpecialSkillId, player.LifeRatioRemaining, disconnected);
        }
        else
        {
            InfinarioController.Instance.ReportLostOnlineGame(levelName, player.Level, player.HitLvl, player.DefenseLvl, player.SpecialLvl, player.SpeedLvl, player.SpecialSkillId, opponent.Level, opponent.HitLvl, opponent.DefenseLvl, opponent.SpecialLvl, opponent.SpeedLvl, opponent.SpecialSkillId, player.LifeRatioRemaining, disconnected);
        }

        // A disconnected loss shows both the disconnected window and the lost window.
        if (report.won)
        {
            wonWindow.Showing = true;
        }
        else
        {
            if (disconnected)
            {
                diconnectedWindow.Showing = true;
            }

            lostWindow.Showing = true;
        }
    }

    /// <summary>
    /// Appends the report to the stored array, creating an empty array if it is null, then updates
    /// totals and streaks, plays the result sound and saves. Streak example: after two wins, a loss
    /// sets gamesLostInRow to 1 and leaves gamesWonInRow unchanged.
    /// </summary>
    private void UpdateTournamentProgress(MultiplayerTournamentProgress progress, GameReport report, GLTournament tournament)
    {
        List<GameReport> reports = new List<GameReport>();
        if (progress.gamesReports == null)
            progress.gamesReports = new GameReport[0];
        reports.AddRange(progress.gamesReports);
        reports.Add(report);
        progress.gamesReports = reports.ToArray();

        if (report.won)
        {
            progress.gamesWon++;
            if (progress.lastGameWon)
                progress.gamesWonInRow++;
            else
                progress.gamesWonInRow = 1;

            progress.lastGameWon = true;
            soundScript.PlayWonSound();
        }
        else
        {
            progress.gamesLost++;
            if (!progress.lastGameWon)
                progress.gamesLostInRow++;
            else
                progress.gamesLostInRow = 1;

            progress.lastGameWon = false;
            soundScript.PlayLostSound();
        }
        progress.gamesPlayed++;


        progress.gamesPlayedFinished++;

        PreferencesManager.SaveMultiplayerTournamentProgress(progress);
    }

    #region Opponents Updates

    /// <summary>
    /// Receiving end of UpdatePlayerLife. The id must exist in both dictionaries; LifeChanged gets
    /// the lost fraction, e.g. 30 of 100 life sends 0.7.
    /// </summary>
    [RPC]
    public void RPCUpdatePlayerLife(int playerId, float lifeOpp)
    {
        GLPlayer playerOpp;
        GameObject playerGameObject;

        players.TryGetValue(playerId, out playerOpp);
        playerOpp.Life = lifeOpp;

        playersGameObjects.TryGetValue(playerId, out playerGameObject);
        playerGameObject.SendMessage("LifeChanged", 1f - playerOpp.Life / playerOpp.LifeFull);
    }

    [RPC]
    public void RPCUpdatePlayerCombo(int playerId, int combo)
    {
        GLPlayer playerOpp;

        players.TryGetValue(playerId, out playerOpp);
        // Receiving end of UpdatePlayerCombo; it only stores the sender's combo count.
        playerOpp.Combo = combo;
    }

    #endregion

    /// <summary>
    /// Counts RPCReady calls, including this peer's own local call.
    /// </summary>
    private int PlayersReadyCount = 0;

    [RPC]
    public void RPCReady()
    {
        PlayersReadyCount += 1;

        // The server waits until every player is ready, then spawns all the ragdolls over the
        // network.
        if (IsGameServer())
        {
            // Is Game Server so has to instantiate players
            if (PlayersReadyCount != this.Players.Count)
                return;

            state = GameState.PLAYING;

            foreach (GLPlayer player in this.players.Values)
            {
                Debug.Log("instantiating player " + player.PlayerId);
                object[] parameters = new object[] { player.PlayerId, player.ColorFill.r, player.ColorFill.g, player.ColorFill.b, player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b };
                GameObject instantiatedPlayer;

                // Holds the id of the player being spawned while PhotonNetwork.Instantiate runs.
                ongoingInstantiationPlayerId = player.PlayerId;

                // Player 1 gets the player prefab and becomes this peer's playerGameObject, while
                // the others get the opponent prefab. Spawn x is id*3−3, so id 1 is at 0 and id 2
                // at 3. The instantiation data carries the id and the fill and outline colours.
                if (player.PlayerId == 1)
                {
                    instantiatedPlayer = PhotonNetwork.Instantiate("RagdollPhotonPlayer4", new Vector3(player.PlayerId * 3 - 3, 0, 9), Quaternion.identity, 0, parameters);
                    playerGameObject = instantiatedPlayer;
                    playerGameObject.name = player.PlayerId.ToString();
                }
                else
                    instantiatedPlayer = PhotonNetwork.Instantiate("RagdollPhotonOpponent4", new Vector3(player.PlayerId * 3 - 3, 0, 9), Quaternion.identity, 0, parameters);

                // The tag must stay the numeric id, because the power-up methods parse go.tag back
                // to an int.
                instantiatedPlayer.tag = player.PlayerId.ToString();
                instantiatedPlayer.name = player.PlayerId.ToString();
                instantiatedPlayer.SendMessage("SetPlayer", player);

                RagdollScript ragdoll = instantiatedPlayer.GetComponent<RagdollScript>();
                ragdoll.SetupBodyPartsTags(player.PlayerId);
            }
        }
        else
        {
            // Peers that are not the server only switch to PLAYING once every player is ready.
            if (PlayersReadyCount == this.Players.Count)
                state = GameState.PLAYING;
        }
    }

    [RPC]
    public void RPCLoaded()
    {
        this.playersLoadedCount++;

        // Using >= means later calls keep playersLoaded true.
        if (playersLoadedCount >= this.Players.Count)
        {
            this.playersLoaded = true;
        }
    }

    [RPC]
    public void RPCMakeKickClockwise(int playerId)
    {
        // Every peer plays the kick sound, but only the server resets that player's charge and
        // drives the ragdoll.
        soundScript.PlayKickSound();

        if (!IsGameServer())
            return;

        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);


        GLPlayer player;
        this.players.TryGetValue(playerId, out player);

        player.kickDeltaTime = 0;
        player.IsKicking = true;

        playerGameObject.SendMessage("MakeKickClockwise");
    }

    [RPC]
    public void RPCMakeKickCounterClockwise(int playerId)
    {
        soundScript.PlayKickSound();

        if (!IsGameServer())
            return;

        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);


        GLPlayer player;
        this.players.TryGetValue(playerId, out player);

        player.kickDeltaTime = 0;
        player.IsKicking = true;

        playerGameObject.SendMessage("MakeKickCounterClockwise");
    }

    [RPC]
    public void RPCFireSpecialSkill(int playerId)
    {
        Debug.Log("special RPC " + playerId);

        // Only the server drives the skill on the ragdoll; other peers just log it.
        if (!IsGameServer())
            return;

        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);

        playerGameObject.SendMessage("FireSpecialSkill");
    }


    #endregion

    private int playersLoadedCount = 0;

    public override bool IsGameServer()
    {
        // The server role depends only on the local player's id being 1.
        return player.PlayerId == 1;
    }

    #region Power Ups

    public override void SetInvisible(GLPlayer player)
    {
        // Invisibility and untouchability are applied locally through base and then mirrored to
        // the other peers.
        base.SetInvisible(player);
        photonView.RPC("RPCSetInvisible", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void UnsetInvisible(GLPlayer player)
    {
        base.UnsetInvisible(player);
        photonView.RPC("RPCUnsetInvisible", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void SetUntouchable(GLPlayer player)
    {
        base.SetUntouchable(player);
        photonView.RPC("RPCSetUntouchable", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void UnsetUntouchable(GLPlayer player)
    {
        base.UnsetUntouchable(player);
        photonView.RPC("RPCUnsetUntouchable", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void SetHeavy(GLPlayer player, bool others)
    {
        // With others true, every ragdoll except the given player's gets the effect, using ids
        // parsed from the tags. The RPC goes to the other peers, and its handler acts only on the
        // server. A green sound plays if the local player caused it, otherwise a red one.
        if (others)
        {
            foreach (GameObject go in this.playersGameObjects.Values)
            {
                if (System.Int32.Parse(go.tag) != player.PlayerId)
                    photonView.RPC("RPCSetHeavy", PhotonTargets.Others, new object[] { System.Int32.Parse(go.tag) });
            }

            if (this.IsPlayerOfClient(player))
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
            // Single target: a red sound plays only when the target is this peer's own player.
            photonView.RPC("RPCSetHeavy", PhotonTargets.Others, new object[] { player.PlayerId });
            if (this.IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void UnsetHeavy(GLPlayer player)
    {
        base.UnsetHeavy(player);
        photonView.RPC("RPCUnsetHeavy", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void SetFlexible(GLPlayer player, bool others)
    {
        // Targets ragdolls the same way as SetHeavy but plays no sound.
        if (others)
        {
            foreach (GameObject go in this.playersGameObjects.Values)
            {
                if (System.Int32.Parse(go.tag) != player.PlayerId)
                    photonView.RPC("RPCSetFlexible", PhotonTargets.Others, new object[] { System.Int32.Parse(go.tag) });
            }
        }
        else
        {
            photonView.RPC("RPCSetFlexible", PhotonTargets.Others, new object[] { player.PlayerId });
        }
    }

    public override void UnsetFlexible(GLPlayer player)
    {
        photonView.RPC("RPCUnsetFlexible", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void SetBig(GLPlayer player, bool others)
    {
        // With others true no sound plays; with a single target the red sound plays only for this
        // peer's own player.
        if (others)
        {
            foreach (GameObject go in this.playersGameObjects.Values)
            {
                if (System.Int32.Parse(go.tag) != player.PlayerId)
                    photonView.RPC("RPCSetBig", PhotonTargets.Others, new object[] { System.Int32.Parse(go.tag) });
            }
        }
        else
        {
            photonView.RPC("RPCSetBig", PhotonTargets.Others, new object[] { player.PlayerId });
            if (this.IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void UnsetBig(GLPlayer player)
    {
        photonView.RPC("RPCUnsetBig", PhotonTargets.Others, new object[] { player.PlayerId });        
    }

    public override void SetSmall(GLPlayer player, bool others)
    {
        // Targets ragdolls and plays sounds the same way as SetHeavy.
        if (others)
        {
            foreach (GameObject go in this.playersGameObjects.Values)
            {
                if (System.Int32.Parse(go.tag) != player.PlayerId)
                    photonView.RPC("RPCSetSmall", PhotonTargets.Others, new object[] { System.Int32.Parse(go.tag) });
            }

            if (this.IsPlayerOfClient(player))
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
            photonView.RPC("RPCSetSmall", PhotonTargets.Others, new object[] { player.PlayerId });
            if (this.IsPlayerOfClient(player))
            {
                soundScript.PlayPowerUpRedSound();
            }
        }
    }

    public override void UnsetSmall(GLPlayer player)
    {
        photonView.RPC("RPCUnsetSmall", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    public override void SetSwitchedControl(GLPlayer player, bool others)
    {
        if (others)
        {
            foreach (GameObject go in this.playersGameObjects.Values)
            {
                if (System.Int32.Parse(go.tag) != player.PlayerId)
                    photonView.RPC("RPCSetSwitchedControl", PhotonTargets.Others, new object[] { System.Int32.Parse(go.tag) });
            }
        }
        else
        {
            photonView.RPC("RPCSetSwitchedControl", PhotonTargets.Others, new object[] { player.PlayerId });
        }
    }

    public override void UnsetSwitchedControl(GLPlayer player)
    {
        photonView.RPC("RPCUnsetSwitchedControl", PhotonTargets.Others, new object[] { player.PlayerId });
    }

    [RPC]
    public void RPCSetInvisible(int playerId)
    {
        GLPlayer player;
        this.players.TryGetValue(playerId, out player);

        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);
        playerGameObject.SendMessage("SetInvisible");

        // The effect is placed at the player's position with z set to −5.
        GameObject effect = CFX_SpawnSystem.GetNextObject(invisibilityEffect, true);
        effect.transform.position = new Vector3(player.Position.x, player.Position.y, -5);
    }

    [RPC]
    public void RPCUnsetInvisible(int playerId)
    {
        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);
        playerGameObject.SendMessage("UnsetInvisible");
    }

    [RPC]
    public void RPCSetUntouchable(int playerId)
    {
        GLPlayer player;
        this.players.TryGetValue(playerId, out player);
        // HitManager reads this flag to skip damage and pushback for this player.
        player.untouchable = true;
    }

    [RPC]
    public void RPCUnsetUntouchable(int playerId)
    {
        GLPlayer player;
        this.players.TryGetValue(playerId, out player);
        player.untouchable = false;
    }

    [RPC]
    public void RPCDefenseHit(Vector2 position)
    {
        // Calls base directly instead of the override, which would broadcast the hit again.
        base.DefenseHit(position);
    }

    [RPC]
    public void RPCOutgoingHit(int playerId, Vector2 position, bool kick)
    {
        base.OutgoingHit(playerId, position, kick);
    }

    [RPC]
    public void RPCIncommingHit(int playerId, Vector2 position, bool kick)
    {
        base.IncommingHit(playerId, position, kick);
    }

    /// <summary>
    /// Heavy and flexible are applied only on the server; big, small and switched control are
    /// applied on every peer that receives them.
    /// </summary>
    [RPC]
    public void RPCSetHeavy(int playerId)
    {
        if (!IsGameServer())
            return;

        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);

        playerGameObject.SendMessage("SetHeavy");
    }

    [RPC]
    public void RPCSetFlexible(int playerId)
    {
        if (!IsGameServer())
            return;

        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);

        playerGameObject.SendMessage("SetFlexible");
    }

    [RPC]
    public void RPCSetBig(int playerId)
    {
        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);

        playerGameObject.SendMessage("SetBig");
    }

    [RPC]
    public void RPCSetSmall(int playerId)
    {
        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);

        playerGameObject.SendMessage("SetSmall");
    }

    [RPC]
    public void RPCSetSwitchedControl(int playerId)
    {
        GameObject playerGameObject;
        this.playersGameObjects.TryGetValue(playerId, out playerGameObject);

        playerGameObject.SendMessage("SetSwitchedControl");
    }

    public override void RecoverLife(GLPlayer player)
    {
        if (IsPlayerOfClient(player))
        {
            // Heals 20% of full life, capped at full, e.g. 90 of 100 becomes 100, not 110. Only
            // the peer that owns the player applies it and then broadcasts the new value.
            player.Life = Mathf.Min(player.Life + 0.2f * player.LifeFull, player.LifeFull);

            GameObject playerGameObject;
            this.playersGameObjects.TryGetValue(player.PlayerId, out playerGameObject);
            playerGameObject.SendMessage("LifeChanged", 1f - player.Life / player.LifeFull);

            soundScript.PlayPowerUpGreenSound();

            UpdatePlayerLife(player.PlayerId, player.Life);
        }
    }

    public override void Recharge(GLPlayer player)
    {
        if (IsPlayerOfClient(player))
        {
            // Sets the kick charge timer to 10 and re-enables the special skill if one is wired.
            player.kickDeltaTime = 10f;
            if (this.specialSkill != null)
                this.specialSkill.Enabled = true;
            soundScript.PlayPowerUpGreenSound();
        }
    }

    public override GameObject FirePowerBall(GLPlayer player)
    {
        // Only the server creates a working power ball and hands it to the ragdoll; other peers
        // get a visual copy by RPC, and callers that are not the server get null.
        if (IsGameServer())
        {
            photonView.RPC("RPCPowerBallBlown", PhotonTargets.Others, new object[] { player.Position.x, player.Position.y });
            GameObject powerBall = (GameObject)GameObject.Instantiate(Resources.Load("PowerBall", typeof(GameObject)), player.Position, new Quaternion());
                
            GameObject playerGameObject;
            this.playersGameObjects.TryGetValue(player.PlayerId, out playerGameObject);
            playerGameObject.SendMessage("PowerBallBlown", powerBall);

            return powerBall;
        }

        return null;
    }

    [RPC]
    public void RPCPowerBallBlown(float x, float y)
    {
        soundScript.PlayPowerBallSound();
        GameObject.Instantiate(Resources.Load("PowerBall", typeof(GameObject)), new Vector2(x, y), new Quaternion());
    }

    public override void DestroyPowerBall(GameObject powerBall)
    {
        Destroy(powerBall);
    }

    #endregion

    #region GUI

    public override void OnGUI()
    {
        base.OnGUI();

        // The ready window stays shown while waiting, and a waiting label replaces it after this
        // peer is ready.
        if (state == GameState.WAITING)
        {
            this.readyWindow.Showing = true;
        }

        if (state == GameState.READY)
        {
            GUI.Label(new Rect(Screen.width * 0.5f - 150, Screen.height * 0.5f - 25, 300, 57), "Waiting for the opponent");
        }

        GUI.Label(new Rect(Screen.width - 110 * ratio, Screen.height - 65 * ratio, 134 * ratio, 70 * ratio), "", labelRightStyle);
        // Shows the current Photon round-trip ping over a background label.
        GUI.Label(new Rect(Screen.width - 100 * ratio, Screen.height - 58 * ratio, 100 * ratio, 48 * ratio), "Ping: " + PhotonNetwork.GetPing());

        if (errorWindow != null &&errorWindow.Showing)
        {
            errorWindow.drawOnGUI();
        }
    }
#endregion

    #region Update

    private float closingConnectionDelta = 0;

    public override void Update()
    {
        base.Update();

        // Estimated network time in ms, e.g. firstTimestamp 1000 plus 2.5 s since load gives 3500.
        // The difference is its distance from the latest socket receive, so a value under 5000
        // means data arrived within about five seconds.
        int timestamp = Mathf.RoundToInt(Time.timeSinceLevelLoad * 1000) + firstTimestamp;

        int difference = Mathf.Abs(timestamp - (PhotonNetwork.networkingPeer.TimestampOfLastSocketReceive));

        #region Update alive info

        // The heartbeat timer advances only in active states, so heartbeats stop after the match
        // finishes.
        if (state == GameState.PLAYING || state == GameState.READY || state == GameState.WAITING)
            lastAliveInfoSent += Time.deltaTime;

        if (lastAliveInfoSent >= 0.5)
        {
            lastAliveInfoSent = 0;

            photonView.RPC("RPCAliveInfo", PhotonTargets.Others, new object[] {player.PlayerId});
        }

        foreach (GLPlayer opponent in opponents.Values)
        {
            if (state == GameState.PLAYING || state == GameState.READY || state == GameState.WAITING)
                opponent.LastAliveInfoReceivedTime += Time.deltaTime;

            // After 7 s of silence, if internet is available and data arrived recently, the
            // opponent is removed and finished as a normal result; otherwise the local player is
            // finished as disconnected.
            if (opponent.LastAliveInfoReceivedTime > 7)
            {
                if (InternetChecker.InternetAllowed() && difference <  5000 )
                {
                    alivePlayers.Remove(opponent.PlayerId);
                    RPCGameFinished(opponent.PlayerId, false);
                }
                else
                {
                    RPCGameFinished(player.PlayerId, true);
                }                
            }
        }

        #endregion

        // One second after the finish the state becomes DISCONNECTED, which stops this block
        // repeating; the server also destroys all networked ragdolls.
        if (state == GameState.FINISHED)
        {
            this.closingConnectionDelta += Time.deltaTime;

            if (this.closingConnectionDelta > 1f)
            {
                this.state = GameState.DISCONNECTED;
                PhotonNetwork.Disconnect();
                if (IsGameServer())
                {
                    foreach (GameObject go in playersGameObjects.Values)
                    {
                        PhotonNetwork.Destroy(go);
                    }
                }
            }
        }

    }

    #endregion

    #region Alive info RPCs

    /// <summary>
    /// Resets the sender's silence counter; the id must exist in opponents.
    /// </summary>
    [RPC]
    public void RPCAliveInfo(int playerId)
    {
        GLPlayer opponent;
        opponents.TryGetValue(playerId, out opponent);
        opponent.LastAliveInfoReceivedTime = 0f;
    }

    #endregion    

    public void OnApplicationPause(bool pauseStatus)
    {
        // Pausing the app ends the match for the local player as a disconnect.
        if (pauseStatus == true)
        {
            RPCGameFinished(Player.PlayerId, true);
        }
    }

}
