/*
 * Drives a single game through typed commands that walk Zeya down the corridor, and checks
 * walking, the camera, highlighting, posters, pickups, doors, the cabinet's inventory, the map,
 * zone alerts and task progress. Steps lists the walking frames for each leg, and Walk turns them
 * into one idle frame plus one forward axis command per waypoint. On arrival at each waypoint,
 * Walk inserts the actions given for it. Everything holds the actions of a full run, and Except
 * drops some, so a test can see what a missing item or unopened door causes. Each frame count
 * assumes a standstill at the waypoint before it, so the listed order matters.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Jobs 9-20: the building, walked through the start with typed commands. The player
/// starts at the far end of the corridor; each waypoint is a number of frames walked from a
/// standstill.</summary>
public class WorldTests
{
    // From the spawn point: the transport, health and safety, rights and jobs posters, the
    // cabinet, the coat rack, the key, the waiting room door, the badge reader, the office doors,
    // the letterbox, the CV, the map, the interview room door, the zone and the interviewers.
    static readonly Dictionary<string, int> Steps = new Dictionary<string, int> {
        { "TransportPoster", 148 }, { "HandSPoster", 118 }, { "RightsPoster", 118 }, { "JobsPoster", 100 }, { "Cabinet", 100 },
        { "CoatRack", 118 }, { "KeyPickup", 100 }, { "WaitingRoomDoor", 118 }, { "BadgeReader", 100 }, { "OfficeDoors", 118 },
        { "Letterbox", 100 }, { "CVReader", 118 }, { "MapPickup", 100 }, { "InterviewDoor", 118 }, { "InterviewRoomZone", 126 }, { "InterviewTrigger", 126 } };

    /// <summary>Walks from one waypoint to the next, doing what is asked at each on the way; into
    /// the game first, unless it walks on from a standstill at the waypoint before <paramref name="from"/>.</summary>
    public static string[] Walk(string to, Dictionary<string, string[]> at = null, string from = null)
    {
        // The four-click entry into the game is added only for a fresh run. Given from, the walk
        // continues inside a game that is already running.
        List<string> commands = new List<string>(from == null ? Play.IntoGame : new string[0]);
        // SkipWhile keeps from itself, so the leg into from is walked too. For example, from
        // "CoatRack" first walks the 118 frames from the cabinet to the coat rack.
        foreach (KeyValuePair<string, int> step in Steps.SkipWhile(s => from != null && s.Key != from))
        {
            commands.Add("wait 1");
            commands.Add("axis Vertical 1 " + step.Value);
            // The waypoint's actions run after arriving and before the next leg starts.
            if (at != null && at.ContainsKey(step.Key)) commands.AddRange(at[step.Key]);
            // The break comes after to's own actions, so they are included. If to is never
            // reached, the whole corridor is walked.
            if (step.Key == to) break;
        }
        return commands.ToArray();
    }

    /// <summary>
    /// Presses the action, then gives a door 30 frames to slide before walking on.
    /// </summary>
    static readonly string[] Open = { "press Action", "wait 30" };

    /// <summary>Everything done on the way: posters read, items taken, doors opened.</summary>
    public static readonly Dictionary<string, string[]> Everything = new Dictionary<string, string[]> {
        { "TransportPoster", new[] { "press Action", "press Action" } }, { "HandSPoster", new[] { "press Action", "press Action" } },
        { "RightsPoster", new[] { "press Action", "press Action" } }, { "JobsPoster", new[] { "press Action", "press Action" } },
        { "Letterbox", new[] { "press Action" } }, { "CoatRack", new[] { "press Action" } }, { "KeyPickup", new[] { "press Action" } },
        { "WaitingRoomDoor", Open }, { "BadgeReader", new[] { "press Action" } }, { "OfficeDoors", Open },
        { "CVReader", new[] { "press Action", "press Action" } }, { "MapPickup", new[] { "press Action" } }, { "InterviewDoor", Open },
        { "InterviewRoomZone", new[] { "press Action", "press Action" } } };

    static Dictionary<string, string[]> Except(params string[] skipped)
    {
        // Builds a new dictionary, so Everything itself is never changed. Names not in Everything
        // are ignored.
        return Everything.Where(p => !skipped.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);
    }

    /// <summary>The world line of Zeya standing at one of the spawn points, facing the posters.</summary>
    public const string AtASpawnPoint = @"world: Zeya at \(-?0\.\d0, 0\.00, 55\.00\) heading 180 \| in: SpawnPoint\d";

    [Fact]
    public void EnteringGamePlaySpawnsTheChosenAvatarOnceAtASpawnPoint()
    {
        Play p = Play.Run(Play.IntoGame[0], Play.IntoGame[1], Play.IntoGame[2], Play.IntoGame[3], "wait 5");
        string game = p.Frame("wait 5");
        Assert.Matches(AtASpawnPoint, game);
        Assert.Contains("View the posters", game);
        // A single random-location spawn shows the avatar is placed only once on entering play.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Output, "Spawning Random Location"));
    }

    [Fact]
    public void AxesWalkThePlayerAndJumpLiftsIt()
    {
        Play p = Play.Run(Play.IntoGame[0], Play.IntoGame[1], Play.IntoGame[2], Play.IntoGame[3], "axis Vertical 1 148", "axis Vertical -1 3", "press Jump");
        // Walking forward for 148 frames takes z from 55.00 to 49.49.
        Assert.Contains(", 49.49) heading 180", p.Frame("axis Vertical 1 148"));
        // Three frames of reverse input then bring it back to 49.79.
        Assert.Contains(", 49.79) heading 180", p.Frame("axis Vertical -1 3"));
        // The first decimal of y being 1-9 means the jump lifts Zeya at least 0.10 off the floor.
        Assert.Matches(@"world: Zeya at \([-0-9.]+, 0\.[1-9]\d", p.Frame("press Jump"));
    }

    [Fact]
    public void TheMouseTurnsTheViewThatWalkingFollowsAndTiltsItWithinLimits()
    {
        Play p = Play.Run(Play.IntoGame[0], Play.IntoGame[1], Play.IntoGame[2], Play.IntoGame[3], "axis Mouse X 1 10", "axis Vertical 1 126", "axis Mouse Y 1 40");
        // Ten frames of mouse X turn the heading from 180 to 230. The 126-frame walk then ends at
        // z 52.43 and x around -2 to -3, so walking follows the turned view.
        Assert.Matches(@"world: Zeya at \(-[23]\.\d\d, 0\.00, 52\.43\) heading 230", p.Frame("axis Vertical 1 126"));
        Assert.Matches(@"camera at \([-0-9.]+, 0\.31, ", p.Frame("axis Mouse Y"));
    }

    [Fact]
    public void TheCameraModeGivenIsTheOneSaved()
    {
        // The config is edited to camera mode 0 before the game starts. The log and the saved file
        // must both keep 0.
        Play p = Play.RunWithConfig(c => c.Replace("<CameraMode>1</CameraMode>", "<CameraMode>0</CameraMode>"), "wait 1");
        Assert.Contains("Saved camera mode: 0 to config settings", p.Output);
        Assert.Contains("<CameraMode>0</CameraMode>", p.File("StreamingAssets/Config.xml"));
    }

    [Fact]
    public void TheObjectInSightIsHighlightedAndLosesItWhenPassed()
    {
        Play p = Play.Run(Play.IntoGame[0], Play.IntoGame[1], Play.IntoGame[2], Play.IntoGame[3], "wait 1", "axis Vertical 1 148");
        // The plant in view at the spawn point is drawn with the Outlined shader, and nothing is
        // in view once walked past.
        Assert.Contains("sees: Plant (shader Outlined)", p.Frame("wait 1"));
        Assert.Contains("sees: nothing", p.Frame("axis Vertical 1 148"));
    }

    [Fact]
    public void ReadingAPosterMovesTheViewHighlightsItOpensItsPageAndCompletesItsSubtask()
    {
        Play p = Play.Run(Walk("TransportPoster", new Dictionary<string, string[]> {
            { "TransportPoster", new[] { "press Action", "press Pause", "mouse 640 360", "mousedown", "mouseup", "press Show Mission" } } }));
        Assert.Contains("Read", p.Frame("axis Vertical 1 148"));
        Assert.Contains("screen Reading", p.Frame("press Action"));
        // Pause while reading leaves the Reading screen in place.
        Assert.Contains("screen Reading", p.Frame("press Pause"));
        Assert.Contains("mouse on: TransportPosterFace (texture TravelHLIreland)", p.Frame("mouse 640 360"));
        string click = p.Frame("mousedown");
        // Clicking the poster face opens its local page under the run's data folder and returns to
        // play.
        Assert.Contains("OpenURL: file://" + p.Data + "/StreamingAssets/Resources/Web/TransportIreland.htm", click);
        Assert.Contains("screen GamePlay", click);
        Assert.Contains("texture TickDone\n  Read the transport poster", p.Frame("press Show Mission"));
    }

    [Fact]
    public void PickingUpTakesTheItemAndLeavesOtherPromptsWorking()
    {
        // Only the key and the waiting room door get actions. After taking the key, the inventory
        // is opened, then Pause is pressed.
        Play p = Play.Run(Walk("BadgeReader", new Dictionary<string, string[]> { { "KeyPickup", new[] { "press Action", "press Show Inventory", "press Pause" } }, { "WaitingRoomDoor", Open } }));
        Assert.Contains("You picked up the office key.", p.Next("press Action"));
        Assert.Contains("[Key >]", p.Next("press Show Inventory"));
        // With the key taken and the inventory closed, the badge reader still offers Use.
        Assert.Contains("\nUse\n", p.At("BadgeReader"));
    }

    [Fact]
    public void UseOpenAndCacheInteractionsCheckTheirItemAndRunTheirEffects()
    {
        // Without the key, the badge reader refuses and the office doors show Access Denied.
        Play p = Play.Run(Walk("OfficeDoors", Except("KeyPickup")));
        Assert.Contains("The badge reader wants the office key.", p.Output);
        Assert.Contains("\nAccess Denied\n", p.Frame("wait 30"));

        // The full run up to the letterbox must grant access, store the umbrella in the cabinet,
        // and put the invitation into the inventory.
        p = Play.Run(Walk("Letterbox", Everything).Concat(new[] { "press Show Inventory" }).ToArray());
        Assert.Contains("Access level 1 granted.", p.Output);
        Assert.Contains("Your umbrella went to the cabinet.", p.Output);
        Assert.Contains("You took your interview invitation from the letterbox.", p.Output);
        Assert.Contains("[Invitation >]", p.Frame("press Show Inventory"));
    }

    [Fact]
    public void DoorsTellWhatTheyNeedAndSlideOpen()
    {
        // With the letterbox skipped there is no invitation, so the interview door stays locked on
        // arrival.
        Play p = Play.Run(Walk("InterviewDoor", Except("Letterbox", "InterviewDoor")));
        string door = p.Frame("axis Vertical 1 118");
        Assert.Contains("in: InterviewDoor", door);
        Assert.Contains("\nLocked\n", door);

        // With the invitation held, the door is opened by hand after arriving, followed by 30
        // frames and a 126-frame walk into the zone.
        p = Play.Run(Walk("InterviewDoor", Except("InterviewDoor")).Concat(new[] { "press Action", "wait 10", "wait 20", "axis Vertical 1 126" }).ToArray());
        Assert.DoesNotContain("Locked", p.Frame("axis Vertical 1 118"));
        Assert.Contains("Performing Door Action", p.Frame("press Action"));
        Assert.Contains("\nClose\n", p.Frame("wait 20"));
        Assert.Contains("in: InterviewRoomZone", p.Frame("axis Vertical 1 126"));
    }

    [Fact]
    public void TheCabinetNeedsTheKeyThenOpensItsCacheAndItsStore()
    {
        // The walk stops at the key, then goes back 60 frames to the cabinet.
        Play p = Play.Run(Walk("KeyPickup", Everything).Concat(ToTheCabinetsStore).ToArray());
        // Passed before the key is taken, the cabinet shows Locked.
        Assert.Contains("\nLocked\n", p.At("Cabinet"));
        // Back at the cabinet with the key, it offers Un-Lock.
        Assert.Contains("\nUn-Lock\n", p.Next("axis Vertical -1 60"));
        string cache = p.Next("wait 25");
        Assert.Contains("screen Inventory", cache);
        // The opened cache starts empty, at 0 of 4 places.
        Assert.Contains("0/4", cache);
        Assert.Contains("\nView\n", p.Next("press Pause"));
        // Its store holds a pen and the umbrella the coat rack sent there.
        string store = p.Next("wait 1");
        Assert.Contains("screen Inventory", store);
        Assert.Contains("[< Pen]", store);
        Assert.Contains("[< Umbrella]", store);
    }

    /// <summary>From the key back to the cabinet: unlock and open it, close its cache, then view its store.</summary>
    static readonly string[] ToTheCabinetsStore = { "axis Vertical -1 60", "press Action", "wait 25", "press Pause", "press Action", "wait 1" };

    [Fact]
    public void InGermanTheNotebookFromTheCabinetIsTheOneTheInterviewRoomAsksFor()
    {
        // The German flag and its menu clicks stand in for the English entry steps.
        string[] german = { "click FlagDeutschland", "click Einzelspieler", "click Weiter", "click Los" };
        // Skip(4) drops the first four commands Walk returns, the four entry clicks other tests
        // use. After taking the notebook, the walk resumes at CoatRack, whose leg starts from the
        // cabinet where the player is standing. The coat rack and key are excluded because both
        // were already done.
        Play p = Play.Run(german.Concat(Walk("KeyPickup", Everything).Skip(4)).Concat(ToTheCabinetsStore)
            .Concat(new[] { "click < Notebook", "press Show Inventory" }).Concat(Walk("InterviewRoomZone", Except("CoatRack", "KeyPickup"), "CoatRack")).ToArray());
        string zone = p.At("InterviewRoomZone");
        Assert.Contains("Entered zone: Interview room", zone);
        // Holding the notebook, entering the zone keeps play going without the alert conversation.
        Assert.Contains("screen GamePlay", zone);
    }

    [Fact]
    public void TheInventoryScreenMovesItemsBothWaysWithinCapacity()
    {
        // After the cabinet opens, the key is moved into the cache and back out again.
        Play p = Play.Run(Walk("KeyPickup", Everything).Concat(new[] { "axis Vertical -1 60", "press Action", "wait 25", "click Key >", "click < Key", "press Show Inventory" }).ToArray());
        string moved = p.Frame("click Key >");
        Assert.Contains("[< Key]", moved);
        // The key fills one of the cache's four places.
        Assert.Contains("1/4", moved);
        Assert.Contains("[Key >]", p.Frame("click < Key"));
        Assert.Contains("screen GamePlay", p.Frame("press Show Inventory"));
    }

    [Fact]
    public void TheMapShowsItsMarkersOnceHeldAndSwapsToTheZonesMap()
    {
        Play p = Play.Run(Walk("InterviewRoomZone", Everything).Concat(new[] { "press Show Map", "press Right", "click Menu" }).ToArray());
        p.At("MapPickup");
        Assert.Contains("SubTask: Pick up the map complete", p.Next("press Action"));
        Assert.Contains("Entered zone: Interview room", p.At("InterviewRoomZone"));
        string map = p.Next("press Show Map");
        Assert.Contains("texture MapInterviewRoom", map);
        // The cloakroom marker is shown as an image carrying tip 2.
        Assert.Contains("[img:MarkerCloakroom tip:2]", map);
        Assert.Contains("Posters about work hang here.", map);
        Assert.Contains("You have not been there yet.", p.Next("press Right"));
        Assert.Contains("screen QuickLinks", p.Next("click Menu"));
    }

    [Fact]
    public void EnteringTheZoneWithoutANotebookPlaysTheAlertAndUpdatesTheTask()
    {
        // Everything never takes the notebook, so entering the zone sets off the alert.
        Play p = Play.Run(Walk("InterviewRoomZone", Everything).Concat(new[] { "press Pause", "click IconHelp" }).ToArray());
        string alert = p.At("InterviewRoomZone");
        Assert.Contains("screen Conversation", alert);
        Assert.Contains("Did you bring a notebook?", alert);
        Assert.Contains("WorkingSubTask set to: Introduce yourself", alert);
        Assert.Contains("screen Conversation", p.Next("press Action"));
        string back = p.Next("press Action");
        Assert.Contains("screen GamePlay", back);
        // The named group captures Zeya's x, and the camera must be back at that same x at height
        // 1.60 once the conversation ends.
        Assert.Matches(@"Zeya at \((?<x>[-0-9.]+), 0\.00, [0-9.]+\) .* camera at \(\k<x>, 1\.60, ", back);
        Assert.Contains("Introduce yourself", p.Next("click IconHelp"));
    }

    [Fact]
    public void CompletingSubtasksCompletesAndAdvancesTasks()
    {
        Play p = Play.Run(Walk("MapPickup", Everything).Concat(new[] { "press Show Mission" }).ToArray());
        // Earlier poster reading has already moved the working task on before the map is reached.
        Assert.Contains("WorkingTask set to: View the objects on the table in the interview room", p.Output);
        p.At("MapPickup");
        string taken = p.Next("press Action");
        Assert.Contains("WorkingTask set to: Go and speak to the interviewers", taken);
        Assert.Contains("\nGo and speak to the interviewers\n", taken);
        string mission = p.Next("press Show Mission");
        // The mission list shows the first two tasks ticked and the interviewers task still open.
        Assert.Contains("texture TickDone\n  View the posters\n  texture TickDone\n  View the objects on the table in the interview room\n  texture TickOpen\n  Go and speak to the interviewers", mission);
    }
}
