using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game on the example host, each test in a folder of its own, as a person would type it.</summary>
public abstract class Host : IDisposable {
    /// <summary>Boot with a seed whose menu draw shows no ad, then leave the Options screen of the first start.</summary>
    protected static readonly string[] Menu = { "seed 2", "frames 7", "click btn_back" };
    /// <summary>The menu, then track 1 with the default options: the player's SC1 against nine opponents.</summary>
    protected static readonly string[] Race = Menu.Concat(new[] { "click btn_race", "click SELECT THIS TRACK", "click Start", "frames 10" }).ToArray();

    readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
    public void Dispose() => Directory.Delete(folder, true);

    protected string Play(params string[] commands) {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll")) {
            WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        using var host = Process.Start(start);
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd().Replace("\r", "");
        host.WaitForExit();
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    protected string[] Lines(string[] prefix, params string[] commands) => Play(prefix.Concat(commands).ToArray()).Split('\n');

    protected void Prefs(string text) => File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), text.Replace(' ', '\t'));
    protected string Prefs() => File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")).Replace('\t', ' ');

    /// <summary>The menu screens printed by `screen`, each starting at the exit button that every menu screen has.</summary>
    protected static string[] Screens(string[] lines) => string.Join("\n", lines).Split("button btn_exit").Skip(1).ToArray();
}
