/*
 * Runs the built game through Play to check the menu shell. It covers the first run and its saved
 * config, choosing and cycling languages, settings tabs writing PlayerPrefs, character
 * customisation, the information screen, pause rules and quick links. Each check feeds one command
 * list, then asserts on the frame printed after a named command, or on the whole output for
 * screen-change log lines. One check instead builds a Screen_Instructions directly and confirms it
 * draws without printing errors when its texts lack the chosen language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-8: the menu shell, driven through the start with typed commands.</summary>
public class ShellTests
{
    [Fact]
    public void StartShowsFirstRunAndSavesTheConfigWithTheFlagCleared()
    {
        // With no commands, the game prints its first frame and quits, which is enough for the
        // first run to rewrite Config.xml.
        Play p = Play.Run();
        string frame = p.Frame("start");
        Assert.Contains("screen FirstRun", frame);
        Assert.Contains("texture llpflagsm", frame);
        Assert.Contains("Choose your language", frame);
        Assert.Contains("[img:FlagIreland tip:0]", frame);
        // FlagDeutschland carries 2, the same id that GetLanguageIDFromString returns for Deutsch.
        Assert.Contains("[img:FlagDeutschland tip:2]", frame);
        Assert.Contains("<FirstRunCheck>false</FirstRunCheck>", p.File("StreamingAssets/Config.xml"));
    }

    [Fact]
    public void ChoosingGermanSwitchesTheTextsAndTheMissionData()
    {
        // Once German is chosen, the buttons carry German labels, so the later clicks must name
        // Einzelspieler, Weiter and Los.
        Play p = Play.Run("hover FlagDeutschland", "click FlagDeutschland", "click Einzelspieler", "click Weiter", "click Los", "press Pause", "click IconHelp");
        Assert.Contains("== Willkommen ==", p.Frame("hover FlagDeutschland"));
        Assert.Contains("[Einzelspieler]", p.Frame("click FlagDeutschland"));
        Assert.Contains("Wählen Sie Ihren Charakter", p.Frame("click Einzelspieler"));
        Assert.Contains("Sie haben heute ein Vorstellungsgespräch", p.Frame("click Weiter"));
        Assert.Contains("Lesen Sie die vier Poster an der Wand im Wartebereich.", p.Frame("click IconHelp"));
    }

    [Fact]
    public void TheSettingsLanguageButtonCyclesTheLanguages()
    {
        // Each click moves the language button on through the list: English-Ireland, then
        // English-Britain, then Deutsch, after which the settings title appears in German.
        Play p = Play.Run("click FlagIreland", "click Game Settings", "click English-Ireland", "click English-Britain");
        Assert.Contains("[English-Britain]", p.Frame("click English-Ireland"));
        Assert.Contains("[Deutsch]", p.Frame("click English-Britain"));
        Assert.Contains("== Spieleinstellungen ==", p.Frame("click English-Britain"));
    }

    [Fact]
    public void AScreenWhoseTextsLackTheLanguageDrawsWithTheFirstOnes()
    {
        Screen_Instructions screen = null;
        Engine.BuildPrefab(() => { GameObject go = new GameObject("how"); screen = go.AddComponent<Screen_Instructions>(); return go; });
        screen.ThisScreen = ShellPlayback.GameScreen.Instructions;
        screen.ScreenTitle = new List<string> { "How to play" };
        screen.ScreenItems = new List<ScreenItem> { new ScreenItem { Name = new List<string> { "Item" }, Image = new List<Texture> { new Texture2D("Icon") }, Description = new List<string> { "What it does" } } };
        screen.ItemEmptyStyle = screen.ItemSelectedStyle = new GUIStyle();
        screen.DrawBottomBar = true;
        screen.BottomBar = new BottomBar { LTitle = new List<string> { "Back" }, RTitle = new List<string> { "Play" } };
        // Message has three entries, while the title, items and bottom bar have one each. At
        // language index 2, every list except Message must fall back to its first entry.
        screen.Message = new List<string> { "Walk with the arrow keys", "Walk with the arrow keys", "Gehen Sie mit den Pfeiltasten" };
        screen.Instructions = new List<Texture> { new Texture2D("Instructions") };
        // The handlers are called directly: first the change to Deutsch with index 2, then the
        // screen update that makes this the shown screen, before OnGUI draws it.
        Engine.Invoke(screen, "GameSettings_LanguageChangedEvent", new object[] { "Deutsch", 2 });
        Engine.Invoke(screen, "ShellPlayback_ScreenUpdateEvent", new object[] { ShellPlayback.GameScreen.Instructions });
        List<string> printed = new List<string>();
        Action<string> output = Engine.Output;
        // Output is redirected only around OnGUI and restored in finally, so a throw cannot leave
        // later checks printing into this list.
        Engine.Output = printed.Add;
        try { Engine.Invoke(screen, "OnGUI", null); } finally { Engine.Output = output; }
        Assert.Empty(printed.FindAll(line => line.StartsWith("ERROR")));
    }

    [Fact]
    public void IntroductionOffersTheFourChoicesAndExitQuits()
    {
        Play p = Play.Run("click FlagIreland", "click Exit", "wait 1");
        string menu = p.Frame("click FlagIreland");
        foreach (string button in new[] { "[Single Player]", "[Multiplayer]", "[Game Settings]", "[Exit]" })
            Assert.Contains(button, menu);
        // Exit must end the game before the wait runs, so no frame may be printed for the wait.
        Assert.DoesNotContain("=== wait 1", p.Output);
    }

    [Fact]
    public void EverySettingsTabSavesItsChoiceToPlayerPrefs()
    {
        // Each tab's choices are clicked in turn, and "slider 1 4" sets slider 1 to 4 within its 1
        // to 8 range. After Back leaves the settings, PlayerPrefs.txt must hold every choice.
        Play p = Play.Run("click FlagIreland", "click Game Settings", "click Easy", "click ?", "click Settings",
            "click Co-op", "click No", "click None", "click Level", "click Interview Room", "click Bots", "click No",
            "slider 1 4", "click Misc", "click Yes", "click Back");
        Assert.Contains("Information", p.Frame("click ?"));
        Assert.Contains("[About]", p.Frame("click ?"));
        Assert.Contains("texture LevelOffice", p.Frame("click Interview Room"));
        Assert.Contains("slider #1: 4 (1..8)", p.Frame("slider 1 4"));
        Assert.Contains("== Main Menu ==", p.Frame("click Back"));
        string prefs = p.File("PlayerPrefs.txt");
        foreach (string pref in new[] { "Difficulty=1", "MatchType=0", "LicenceToKill=True", "SelectedWeapons=1", "SelectedLevel=1",
            "UseBotsInMatch=True", "NumberOfBots=4", "SynchronizedStart=False" })
            Assert.Contains(pref, prefs);
    }

    [Fact]
    public void CustomisePlayerSwitchesCharacterAndHandsTheAvatarToTheSpawner()
    {
        // Back returns to FirstRun, so the flag and Single Player are clicked again before
        // switching to Grace and entering the world.
        Play p = Play.Run("click FlagIreland", "click Single Player", "click Back", "click FlagIreland", "click Single Player",
            "click Switch Character", "click Continue", "click Start");
        Assert.Contains("Grace", p.Frame("click Switch Character"));
        Assert.Contains("texture GraceCap", p.Frame("click Switch Character"));
        Assert.Contains("screen FirstRun", p.Frame("click Back"));
        Assert.Contains("screen CustomisePlayer", p.Frame("click Single Player"));
        Assert.Contains("screen Information", p.Frame("click Continue"));
        Assert.Contains("world: Grace at", p.Frame("click Start"));
    }

    [Fact]
    public void InformationShowsTheMissionAndItsBarLeadsIntoTheGame()
    {
        Play p = Play.Run(Play.IntoGame);
        Assert.Contains("You have a job interview today.", p.Frame("click Continue"));
        string game = p.Frame("click Start");
        Assert.Contains("screen GamePlay", game);
        Assert.Contains("View the posters", game);
    }

    [Fact]
    public void PauseKeyFollowsEachScreensRule()
    {
        // Pause on CustomisePlayer and Pause on Settings both lead to Introduction, and each
        // change is logged.
        Play p = Play.Run("click FlagIreland", "click Single Player", "press Pause", "click Game Settings", "press Pause");
        Assert.Contains("Screen set from: CustomisePlayer to: Introduction", p.Output);
        Assert.Contains("Screen set from: Settings to: Introduction", p.Output);
        Assert.Contains("screen Introduction", p.Frame("press Pause"));
    }

    [Fact]
    public void QuickLinksLeadToEveryScreenAndInstructionsShowTheirTexture()
    {
        // Pause from GamePlay opens QuickLinks, and Back returns there from each linked screen.
        // The Pause presses at the end must log a return from QuickLinks to GamePlay.
        Play p = Play.Run(Play.IntoGame[0], Play.IntoGame[1], Play.IntoGame[2], Play.IntoGame[3], "press Pause",
            "press Show Instructions", "click Back", "click Instructions", "click Back", "click IconMission", "press Pause",
            "press Pause");
        Assert.Contains("Screen set from: GamePlay to: QuickLinks", p.Output);
        string keys = p.Frame("press Show Instructions");
        Assert.Contains("screen InstructionsInPause", keys);
        Assert.Contains("texture ControlsIreland", keys);
        string how = p.Frame("click Instructions");
        Assert.Contains("screen Instructions", how);
        Assert.Contains("Walk with the arrow keys", how);
        Assert.Contains("texture InstructionsIreland", how);
        Assert.Contains("screen Mission", p.Frame("click IconMission"));
        Assert.Contains("Screen set from: QuickLinks to: GamePlay", p.Output);
    }
}
