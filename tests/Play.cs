using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start (example/) as a player would, with typed commands piped in, in a data folder of
/// its own, and keeps what it printed.
/// </summary>
public sealed class Play
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "interview-" + Path.GetRandomFileName());
    public string Output { get; private set; }

    public static Play Run(params string[] commands) { Play p = new Play(); p.Output = p.Start(true, commands).WaitForOutput(); return p; }

    /// <summary>Runs the game with its Config.xml edited first (a first run lays the data out).</summary>
    public static Play RunWithConfig(Func<string, string> edit, params string[] commands)
    {
        Play p = new Play();
        p.Start(true).WaitForOutput();
        string config = Path.Combine(p.Data, "StreamingAssets", "Config.xml");
        System.IO.File.WriteAllText(config, edit(System.IO.File.ReadAllText(config)));
        p.Output = p.Start(true, commands).WaitForOutput();
        return p;
    }

    /// <summary>Starts the game; realTime paces frames at the game's step, as two players need.</summary>
    public Process Start(bool fast, params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(Data);
        if (fast) info.ArgumentList.Add("--fast");
        Process process = Process.Start(info);
        process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        process.StandardInput.Close();
        return process;
    }

    /// <summary>Two players on one LAN: two games at once, their frames paced at the game's
    /// step, each with its own commands.</summary>
    public static Play[] Together(string[] host, string[] client)
    {
        Play h = new Play(), c = new Play();
        Process hp = h.Start(false, host), cp = c.Start(false, client);
        h.Output = hp.WaitForOutput();
        c.Output = cp.WaitForOutput();
        return new[] { h, c };
    }

    /// <summary>The frame printed after the last command that starts with this text.</summary>
    public string Frame(string command)
    {
        int at = Output.LastIndexOf("=== " + command, StringComparison.Ordinal);
        Assert.True(at >= 0, "no frame for: " + command + "\n" + Output);
        int end = Output.IndexOf("\n=== ", at + 4, StringComparison.Ordinal);
        return end < 0 ? Output.Substring(at) : Output.Substring(at, end - at);
    }

    int cursor;

    /// <summary>The next frame, after the one the last call found, printed after this command.</summary>
    public string Next(string command)
    {
        int at = Output.IndexOf("=== " + command, cursor, StringComparison.Ordinal);
        Assert.True(at >= 0, "no further frame for: " + command + "\n" + Output.Substring(cursor));
        int end = Output.IndexOf("\n=== ", at + 4, StringComparison.Ordinal);
        cursor = end < 0 ? Output.Length : end;
        return Output.Substring(at, cursor - at);
    }

    /// <summary>The next frame in which the player stands in this trigger.</summary>
    public string At(string trigger)
    {
        int at = Output.IndexOf("| in: " + trigger, cursor, StringComparison.Ordinal);
        Assert.True(at >= 0, "the player never stands in " + trigger);
        cursor = Output.LastIndexOf("\n=== ", at, StringComparison.Ordinal) + 1;
        return Next("");
    }

    public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(Data, name)); }

    /// <summary>The commands that lead from the first-run screen into the game as Zeya.</summary>
    public static readonly string[] IntoGame = { "click FlagIreland", "click Single Player", "click Continue", "click Start" };
}

static class ProcessOutput
{
    public static string WaitForOutput(this Process process)
    {
        System.Threading.Tasks.Task<string> text = process.StandardOutput.ReadToEndAsync();
        if (!text.Wait(TimeSpan.FromSeconds(120))) { process.Kill(); Assert.Fail("the game did not finish"); }
        process.WaitForExit();
        return text.Result;
    }
}
