using System.Diagnostics;
using System.Net;
using RankingServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The ranking server stand-in on a free loopback port, the game started from scene 0 in this process, and
/// runs of the start program (example) with typed commands, each with its own prefs file.
/// </summary>
static class World
{
    public static readonly string Url;
    public static readonly List<string> Printed = new();

    static World()
    {
        var app = Server.Create(new[] { "--urls", "http://127.0.0.1:0", "--AdChance=101" });
        app.StartAsync().Wait();
        Url = app.Urls.First();
        HttpClient.DefaultProxy = new WebProxy(Url);
        Environment.SetEnvironmentVariable("PLAYERPREFS", NewPrefs());
        Host.Print = Printed.Add;
        Scenes.Register();
        Application.LoadLevel(0);
        Frames(60);
        Until(() => !string.IsNullOrEmpty(Utility.GenerateId));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++) Host.Frame();
        Xunit.Assert.True(done(), string.Join("\n", Printed));
    }

    /// <summary>Runs the start program with these commands; returns what it printed.</summary>
    public static string Play(string prefs, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            Environment = { ["PLAYERPREFS"] = prefs, ["http_proxy"] = Url },
        };
        using Process p = Process.Start(start);
        p.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    public static Dictionary<string, string> Prefs(string path) =>
        System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
}
