using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SavesTests
{
    [Fact]
    public void AChangedPlayerDefinitionIsReadBackFromThePlayerPrefsFile()
    {
        string saved = Path.GetTempFileName(), restarted = Path.GetTempFileName();
        File.Delete(saved);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", saved);
        PreferencesManager.PlayerDefinition.money = 42;
        PreferencesManager.PlayerDefinition.nick = "Rocky";
        PreferencesManager.SavePlayerDefinition();

        // A restart: the file is all that is left.
        File.Copy(saved, restarted, true);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", restarted);
        PlayerDefinition loaded = PreferencesManager.LoadPlayerDefinition();

        Assert.Equal(42, loaded.money);
        Assert.Equal("Rocky", loaded.nick);
        Assert.DoesNotContain("Rocky", File.ReadAllText(restarted));
    }
}
