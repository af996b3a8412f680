/*
 * Runs one or two games from scripted command lists and checks the text they produce while
 * hosting, joining, pausing and losing a LAN match. Host is a shared five-step prefix that starts
 * a server named Interview Room, and tests either splice steps into it or append waits to keep it
 * running. Play.Together takes one script per player. Client scripts open with a wait so the
 * host's server is up first. The host's trailing waits keep it alive for as long as the client
 * needs it.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 24-28: two games in the test run's network namespace, as two players on a LAN.</summary>
public class TwoPlayerTests
{
    /// <summary>
    /// The name typed into field 1 is what the host later announces ("sent message: Interview
    /// Room") and what a searching client lists as "[Interview Room]".
    /// </summary>
    static readonly string[] Host = { "click FlagIreland", "click Multiplayer", "click Set up a Server", "field 1 Interview Room", "click Start Server" };

    [Fact]
    public void AHostListensAnnouncesShowsItsDetailsOnPauseAndQuits()
    {
        // Take(3) keeps the flag, Multiplayer and Set up a Server clicks. Two field 2 entries, one
        // empty and one typing 25001, go in before the name field and Start Server. The script
        // then waits 30 frames, continues, and pauses twice around a Continue before quitting.
        Play p = Play.Run(Host.Take(3).Concat(new[] { "field 2 ", "field 2 25001" }).Concat(Host.Skip(3)).Concat(new[] { "wait 30", "click Continue", "press Pause", "click Continue", "press Pause", "click Quit", "wait 1" }).ToArray());
        string cleared = p.Frame("field 2 |");
        // Emptying the port field must raise no error, and the frame still shows 25000 in it.
        Assert.DoesNotContain("ERROR", cleared);
        Assert.Contains("field #2: 25000", cleared);
        Assert.Contains("field #2: 25001", p.Frame("field 2 25001"));
        Assert.Contains("Server Started", p.Output);
        Assert.Contains("sent message: Interview Room", p.Next("wait 30"));
        Assert.Contains("screen Waiting", p.Next("click Continue"));
        string pause = p.Next("press Pause");
        Assert.Contains("screen Pause", pause);
        Assert.Contains("Server details", pause);
        // The count of 1 is the host alone, since no client joins in this run.
        Assert.Contains("Connected players: 1", pause);
        Assert.Contains("screen Waiting", p.Next("click Continue"));
        p.Next("press Pause");
        // Quit followed by one frame lands back on the FirstRun screen.
        Assert.Contains("screen FirstRun", p.Next("wait 1"));
    }

    [Fact]
    public void AClientJoinsByAddressAndTakesTheHostsMatchSettings()
    {
        // Before starting its server, the host changes a match setting from its own settings
        // screen, then waits 160 frames. The client waits 40 frames, joins by manual connection,
        // backs out and joins again, then opens its Settings to read what it took from the host.
        Play[] both = Play.Together(
            new[] { "click FlagIreland", "click Game Settings", "click Settings", "click No", "click Back", "click Multiplayer", "click Set up a Server", "click Start Server", "wait 160" },
            new[] { "wait 40", "click FlagIreland", "click Multiplayer", "click Connect to a Server", "click Manual Connection", "click Connect to server", "wait 30", "click Back",
                "click FlagIreland", "click Multiplayer", "click Connect to a Server", "click Manual Connection", "click Connect to server", "wait 30", "press Pause", "click Game Settings", "click Settings" });
        Play client = both[1];
        // Joining again after leaving counts the host and this player, not the departed one.
        string again = client.Output.Substring(client.Output.LastIndexOf("=== click Manual Connection"));
        // Exactly two matches are required: the host and this player.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(again, "Player connected recieved").Count);
        Assert.Contains("Event Screen Updated to: Connecting", client.Output);
        Assert.Contains("I Have just connected to the server!", client.Output);
        Assert.Contains("matchSettings updated to match server", client.Output);
        // After the update from the server, the client's own settings screen must show Licence to
        // kill at Yes.
        Assert.Contains("Licence to kill\n  [Yes]", client.Frame("click Settings"));
        Assert.Contains("Sent GameData to: 1", both[0].Output);
    }

    [Fact]
    public void AClientFindsTheAnnouncedHostAndJoinsIt()
    {
        // The client starts searching after 20 frames and gives the announcement 40 frames to
        // arrive before clicking the listed server name.
        Play[] both = Play.Together(
            Host.Concat(new[] { "wait 140" }).ToArray(),
            new[] { "wait 20", "click FlagIreland", "click Multiplayer", "click Connect to a Server", "click Automatic Connection", "wait 40", "click Interview Room", "wait 20" });
        Play client = both[1];
        Assert.Contains("[Interview Room]", client.Frame("wait 40"));
        Assert.Contains("Stopping Server Search", client.Frame("click Interview Room"));
        string joined = client.Frame("wait 20");
        // Choosing the announced server goes straight through to player customisation.
        Assert.Contains("screen CustomisePlayer", joined);
        Assert.Contains("I Have just connected to the server!", client.Output);
    }

    [Fact]
    public void TheSettingsMultiplayerTabsHostAndJoin()
    {
        // Both players use the Multiplayer tab of Game Settings rather than the main menu. The
        // host toggles the tab on and off, starts and later stops its server. The client picks
        // Client mode, joins through automatic search, disconnects, and then revisits the tab.
        Play[] both = Play.Together(
            new[] { "click FlagIreland", "click Game Settings", "click Multiplayer", "click On", "click Off", "click Start Server", "wait 160", "click Stop Server" },
            new[] { "wait 30", "click FlagIreland", "click Game Settings", "click Multiplayer", "click Client", "click Automatic Connection", "wait 40", "click Interview Room", "wait 20", "click Disconnect", "wait 5", "click Settings", "click Multiplayer" });
        Play host = both[0], client = both[1];
        Assert.Contains("[Off]", host.Frame("click On"));
        // The Start Server button relabels itself as Stop Server while running, and back again
        // after stopping.
        Assert.Contains("[Stop Server]", host.Frame("click Start Server"));
        Assert.Contains("[Start Server]", host.Frame("click Stop Server"));
        Assert.Contains("[Interview Room]", client.Frame("wait 40"));
        string joined = client.Frame("wait 20");
        Assert.Contains("Connected to: Interview Room", joined);
        Assert.Matches(@"Ping: \d+", joined);
        Assert.Contains("screen Settings", client.Frame("wait 5"));
        // Once disconnected, the Client option on the tab is shown as disabled.
        Assert.Contains("[Client] (disabled)", client.Frame("click Multiplayer"));
    }

    [Fact]
    public void BothPlayersStartTogetherSeeEachOtherMoveAndLosingTheHostReturnsTheOtherToTheMenu()
    {
        // The host continues straight into the match; the client switches character, continues,
        // then walks forward for 90 frames. The host's script ends after its 180-frame wait, and
        // the client's final 100-frame wait covers the drop.
        Play[] both = Play.Together(
            Host.Concat(new[] { "click Continue", "wait 200", "wait 180" }).ToArray(),
            new[] { "wait 30", "click FlagIreland", "click Multiplayer", "click Connect to a Server", "click Manual Connection", "click Connect to server", "wait 20", "click Switch Character", "click Continue", "wait 200", "axis Vertical 1 90", "wait 100" });
        Play host = both[0], client = both[1];
        Assert.Contains("Player ready recieved: 1", host.Output);
        Assert.Contains("Event Screen Updated to: Countdown", host.Output);
        // Exactly one red-team spawn on the host, and no random spawn on either side, so each
        // player is placed once at a fixed start.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(host.Output, "Spawning Red Team Player"));
        Assert.DoesNotContain("Spawning Random Location", host.Output + client.Output);
        // Both avatars stand at z 55.00, one at x -0.30 and the other at -0.90, and each game
        // shows the same two positions.
        Assert.Matches(@"world: Zeya at \(-0\.[39]0, 0\.00, 55\.00\) .* others: Grace at \(-0\.[39]0, 0\.00, 55\.00\)", host.Frame("wait 200"));
        string ready = client.Frame("click Continue");
        Assert.Contains("Event Screen Updated to: Waiting", ready);
        string playing = client.Frame("wait 200");
        // The host's countdown reaches the client a few frames after its ready message, within
        // the click's frames or the wait's, as the two games' frames fall.
        Assert.Contains("Event Screen Updated to: Countdown", ready + playing);
        Assert.Contains("screen GamePlay", playing);
        Assert.Matches(@"world: Grace at \(-0\.[39]0, 0\.00, 55\.00\) .* others: Zeya at", playing);
        // After the client walks forward, the host sees Grace's z fall from 55.00 into 50-52.
        Assert.Matches(@"others: Grace at \(-0\.[39]0, 0\.00, 5[0-2]\.\d\d\)", host.Frame("wait 180"));
        // When the host's run ends, the client reports the dropped connection and returns to the
        // FirstRun screen.
        Assert.Contains("Connection to server dropped", client.Output);
        Assert.Contains("screen FirstRun", client.Frame("wait 100"));
    }

    [Fact]
    public void RestartingTheServerCountsTheHostOnce()
    {
        // Starting, stopping and restarting the server from settings, then continuing from the
        // Multiplayer menu, must still count one waiting player out of one.
        Play p = Play.Run("click FlagIreland", "click Game Settings", "click Multiplayer", "click Start Server", "click Stop Server", "click Start Server", "click Back", "click Multiplayer", "click Continue");
        Assert.Contains("Waiting for other players: 1/1", p.Frame("click Continue"));
    }
}
