/*
 * Each test makes a fresh prefs file with World.NewPrefs and runs one or two sessions through
 * World.Play with a script of commands. It then checks up to three things: the text Play returns,
 * the values World.Prefs reads back from that file, and the entries in Server's lists. Giving a
 * second Play the same prefs path continues the same player. Server's lists are static and shared
 * by every test, so assertions pick entries out by the player's GenerateId, and the ranking test
 * removes the rows it adds.
 */
using RankingServer;
using Xunit;

/// <summary>Each job as a player runs it: the start program with typed commands, against the server stand-in.</summary>
public class JobTests
{
    [Fact]
    public void LaunchRegistersThenLogsInAndSendsTheRow()
    {
        string prefs = World.NewPrefs();
        string first = World.Play(prefs, "wait 1", "show");
        Assert.Contains("scene: Game", first);
        Assert.Contains("text BestScore: 0", first);
        string id = World.Prefs(prefs)["GenerateId"];
        Assert.Single(Server.Users, u => u["generateId"] == id);
        // Counting users before the second launch shows that it logs in with the saved GenerateId
        // instead of registering again. Each of the two launches adds one daily-history entry,
        // hence the two.
        int users = Server.Users.Count;
        World.Play(prefs, "wait 1");
        Assert.Equal(users, Server.Users.Count);
        Assert.Equal(2, Server.DailyHistory.Count(h => h["generateId"] == id));
        Assert.Single(Server.Rows, r => r["generateId"] == id);
    }

    [Fact]
    public void RunEndsAndTheTitleShowsTheNewBest()
    {
        string prefs = World.NewPrefs();
        string output = World.Play(prefs, "wait 1", "click GameStart", "wait 5", "show");
        Dictionary<string, string> saved = World.Prefs(prefs);
        // The player has played one run, so BestScore, TotalScoreSave and the server row's score
        // must all equal that run's score.
        string score = saved["BestScore"];
        Assert.Contains("scene: Stage", output);
        Assert.Contains("ad: interstitial not shown", output);
        Assert.Contains("image TitleImage: BestScore", output);
        Assert.Contains("text Score: " + score, output);
        Assert.True(int.Parse(score) > 0);
        Assert.Equal(score, saved["TotalScoreSave"]);
        Assert.Equal(score, Server.Rows.Single(r => r["generateId"] == saved["GenerateId"])["score"]);
    }

    [Fact]
    public void TitleButtonsWaitForTheIntroThenActAndTheThemeIsKept()
    {
        string prefs = World.NewPrefs();
        string output = World.Play(prefs, "wait 0.1", "click SoundActiveChenge", "wait 1", "click SoundActiveChenge",
            "click ColorChengeCall 2", "click MutekiSwich", "click Plus", "show");
        // The first SoundActiveChenge click comes at 0.1 seconds, while the intro is still
        // running, and is ignored. Only the second click stops the music, so exactly one stop line
        // must appear.
        Assert.Single(output.Split('\n'), l => l == "sound: stop BgmGame");
        Assert.Contains("image SoundButton: SoundOff", output);
        Assert.Contains("text Muteki: 無敵ON", output);
        Assert.Contains("open: https://play.google.com/store/apps/developer?id=Example+Studio", output);
        Assert.Equal("2", World.Prefs(prefs)["SetColor"]);
    }

    [Fact]
    public void RankingDialogListsPlacesAndNameSetRenames()
    {
        // A new user's title may send its 0 row when the id comes back early, so 100 rows stand ahead of it.
        var ahead = Enumerable.Range(0, 100).Select(i => new Dictionary<string, string> { ["generateId"] = "ahead-" + i, ["score"] = "1", ["updateDatetime"] = "2026-01-01T00:00:00" }).ToList();
        Server.Rows.AddRange(ahead);
        string prefs = World.NewPrefs();
        string first = World.Play(prefs, "wait 1.2", "click Ranking", "wait 0.5", "click NameSet", "wait 0.5", "show");
        // The hundred rows are removed before the second session, so that session's row can fall
        // within the top 100 and get a place.
        Server.Rows.RemoveAll(ahead.Contains);
        Assert.Contains("text YourNumber: YOU : OUT OF RANGE", first);
        string id = World.Prefs(prefs)["GenerateId"];
        // Pressing NameSet with nothing typed must leave no saved name.
        Assert.DoesNotContain("UserNameSave", World.Prefs(prefs).Keys);
        string second = World.Play(prefs, "wait 1.2", "click Ranking", "type Alice", "click NameSet", "wait 0.5", "click GenerateItemTotal", "wait 2", "show");
        Assert.Contains("text RankingTitle: TOTALSCORE RANKING", second);
        Assert.Matches("text YourNumber: Alice : [0-9]+(st|nd|rd|th)", second);
        Assert.Equal("Alice", Server.Rows.Single(r => r["generateId"] == id)["userName"]);
    }

    [Fact]
    public void PauseAndQuitSendTheSecondsPlayedAndANewDayResetsDailyBest()
    {
        string prefs = World.NewPrefs();
        // A stored date of 1 January 2000 makes this launch a new day, which resets the daily best
        // of 50 to 0 and stores today's date.
        File.WriteAllText(prefs, "{\"YearSave\":\"2000\",\"MonthSave\":\"1\",\"DaySave\":\"1\",\"DailyBestSave\":\"50\"}");
        World.Play(prefs, "wait 2.5", "pause");
        Dictionary<string, string> saved = World.Prefs(prefs);
        Assert.Equal("0", saved["DailyBestSave"]);
        Assert.Equal(DateTime.Today.Year.ToString(), saved["YearSave"]);
        var sent = Server.CommonHistory.Where(h => h["generate_id"] == saved["GenerateId"]).ToList();
        // The pause and the end of the session each send one common-history entry for this player.
        Assert.Equal(2, sent.Count);
        Assert.All(sent, h => Assert.Equal("2", h["int03"]));
        Assert.All(sent, h => Assert.Equal("0", h["int04"]));
    }

    [Fact]
    public void BannerShowsFiveSecondsAfterLaunch()
    {
        string output = World.Play(World.NewPrefs(), "wait 4.5", "show", "wait 1");
        // The banner line must come after the first BestScore text, which the show at 4.5 seconds
        // prints. If the banner never appears, IndexOf gives -1 and the check fails.
        Assert.True(output.IndexOf("ad: banner shown") > output.IndexOf("text BestScore"));
    }
}
