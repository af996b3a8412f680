/*
 * Checks that the configuration survives a save and that language names resolve to ids, using real
 * game components. Each check first lays out its own temporary data folder holding copies of the
 * shipped Config.xml and InterfaceStrings.xml. The order matters: the values are saved before the
 * second GameSettings is created, and that component must read them back.
 */
using System.Collections.Generic;
using System.IO;
using NorsaNex.LoadSaveAndSerialise;
using UnityEngine;
using Xunit;

public class ConfigurationTests
{
    static string FreshData()
    {
        // A random folder per call keeps one check from reading another check's saved files.
        string dir = Path.Combine(Path.GetTempPath(), "interview-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir + "/StreamingAssets");
        foreach (string f in new[] { "Config.xml", "InterfaceStrings.xml" })
            File.Copy(Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets", f), dir + "/StreamingAssets/" + f);
        // This is set only after the copies exist, so path lookups made later in the check land in
        // this folder.
        Application.dataPath = dir;
        return dir;
    }

    [Fact]
    public void ConfigurationSavedAsGameManagerSavesItLoadsBackInGameSettings()
    {
        FreshData();
        GameSettings first = new GameObject("settings").AddComponent<GameSettings>();
        first.Configuration.LocalData.FirstRunCheck = false;
        first.Configuration.GameData.NumberOfBots = 3.5f;
        first.Configuration.PlayerData.PlayerName = "Grace";
        // The save goes through the serialiser directly, to the path GameSettings reads from, and
        // it happens before the second component exists.
        LoadSaveSerialiseXml.SaveFileViaPath<Configuration>(first.Configuration, Application.streamingAssetsPath + "/" + first.ConfigFilePath);

        GameSettings second = new GameObject("settings again").AddComponent<GameSettings>();
        Assert.False(second.Configuration.LocalData.FirstRunCheck);
        Assert.Equal(3.5f, second.Configuration.GameData.NumberOfBots);
        Assert.Equal("Grace", second.Configuration.PlayerData.PlayerName);
    }

    [Fact]
    public void LanguageLookupFindsAKnownNameAndRefusesAnUnknownOne()
    {
        FreshData();
        new GameObject("strings").AddComponent<InterfaceStrings>();
        Assert.Equal(2, GameSettings.GetLanguageIDFromString("Deutsch"));
        Assert.Throws<KeyNotFoundException>(() => GameSettings.GetLanguageIDFromString("Klingon"));
    }
}
