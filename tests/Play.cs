using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Play.RemoveSaves]

/// <summary>
/// Starts the game as example/ does, in this process, on a saved game of its own, and drives it
/// with the example's input lines. The saves a test's plays made are removed when it ends.
/// </summary>
public class Play
{
    private static readonly List<string> saves = new List<string>();
    public readonly StringWriter Output = new StringWriter();
    private Host host;

    /// <param name="saved">Changes the saved game before the start, through PreferencesManager.</param>
    /// <param name="tutorialDone">Whether the saved player has finished the tutorial, so the start lands in the menu.</param>
    public Play(Action<PlayerDefinition> saved = null, bool tutorialDone = true)
    {
        string saveFile = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N") + ".json");
        saves.Add(saveFile);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", saveFile);
        typeof(GooglePlayGames.FriendPeer).GetField("invitation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GooglePlayGames.FriendPeer.Received.Clear();
        Engine.Notices.Clear();
        Engine.InternetReachable = true;
        Engine.SignedIn = false;
        Time.timeScale = 1;
        Restart(null);
        PreferencesManager.PlayerDefinition.tutorialStage = tutorialDone ? 5 : 1;
        if (saved != null)
        {
            saved(PreferencesManager.PlayerDefinition);
        }
        PreferencesManager.SavePlayerDefinition();
        Restart();
    }

    /// <summary>A new run on the same saved game, started as example/ starts it: nothing but the save file is kept.</summary>
    public Play Restart(string firstScene = "LoadingScreenTutorial")
    {
        typeof(PreferencesManager).GetField("playerDefinition", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(FriendConnectionManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ScreenManager).GetField("args", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(GooglePlayGames.PlayGamesPlatform).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PhotonPeer.Leave();
        PhotonPeer.Received.Clear();
        PhotonPeer.Alive = true;
        PhotonNetwork.Disconnect();
        foreach (string field in new[] { "rooms", "next" })
        {
            ((System.Collections.IList)typeof(PhotonNetwork).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
        Soomla.Store.StoreEvents.OnMarketPurchase = delegate { };
        Soomla.Profile.ProfileEvents.OnLoginFinished = delegate { };
        Soomla.Profile.ProfileEvents.OnSocialActionFinished = delegate { };
        if (firstScene != null)
        {
            Start(firstScene);
        }
        return this;
    }

    private void Start(string firstScene)
    {
        host = new Host(Output);
        host.Start(firstScene);
    }

    public Play Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Execute(line);
        }
        return this;
    }

    public static PlayerDefinition Saved { get { return PreferencesManager.LoadPlayerDefinition(); } }

    /// <summary>Whether a control on screen reads this (white space folded).</summary>
    public static bool Shows(string text)
    {
        return Engine.Screen.Any(c => string.Join(" ", (c.Text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) == text);
    }

    public static bool Noticed(string start)
    {
        return Engine.Notices.Any(n => n.StartsWith(start));
    }

    public class RemoveSavesAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            saves.ForEach(File.Delete);
            saves.Clear();
        }
    }
}
