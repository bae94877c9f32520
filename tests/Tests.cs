/*
 * These xUnit tests drive the game and the local ranking server through the shared World helpers,
 * advancing frames and then checking results. They cover a JSON round trip, ranking updates and
 * loads, rules during a run in scene 1, and the ad fallback. Many tests call World.Frames(1) first
 * so that World's static setup has finished before they read shared state.
 */
using Cross;
using Cross.WebService;
using RankingServer;
using UnityEngine;
using Xunit;

public class JsonMapperTests
{
    public class Row { public float rate; public long big; }

    [Fact]
    public void FloatAndLongFieldsGoBothWays()
    {
        // 5000000000 is larger than int.MaxValue, so this round trip shows the long field is not
        // cut down to 32 bits.
        Row row = Cross.JsonMapper.ToObject<Row>(Cross.JsonMapper.ToJson(new Row { rate = 0.25f, big = 5000000000 }));
        Assert.Equal(0.25f, row.rate);
        Assert.Equal(5000000000, row.big);
        // Whole-number JSON values must still fill float and long fields.
        Assert.Equal(7, Cross.JsonMapper.ToObject<Row>("{\"rate\":1,\"big\":7}").big);
    }
}

public class RankingServiceTests
{
    [Fact]
    public void WithoutGenerateIdFailureAndFinallyGetNullAndNothingIsSent()
    {
        World.Frames(1);
        string id = Utility.GenerateId;
        // With an empty id, each update call must return null and send nothing.
        Utility.GenerateId = "";
        int rows = Server.Rows.Count;
        var got = new List<JsonOperation>();
        Assert.Null(RankingService.UpdateScore(10, got.Add, got.Add, got.Add));
        Assert.Null(RankingService.UpdateTotal(10, got.Add, got.Add, got.Add));
        Assert.Null(RankingService.UpdateName("x", got.Add, got.Add, got.Add));
        // The id is restored before frames run so that later tests in this class see a valid id.
        Utility.GenerateId = id;
        World.Frames(10);
        // Six null entries means each of the three calls ran two of its three callbacks, each with
        // null.
        Assert.Equal(new JsonOperation[6], got);
        Assert.Equal(rows, Server.Rows.Count);
    }

    [Fact]
    public void UpdatesKeepTheBestAndLoadsComeBackBestFirst()
    {
        Ranking high = null, total = null;
        World.Frames(1);
        RankingService.InsertRankingDebug("svc-a", "A", 500, 0, 1, 0, 0, 0, null, null, null);
        RankingService.UpdateScore("svc-b", 400, null, null, null);
        RankingService.UpdateScore("svc-b", 300, null, null, null);
        RankingService.UpdateTotal(2000000, null, null, null);
        World.Frames(30);
        RankingService.LoadRankingScore(r => high = r);
        RankingService.LoadRankingTotal(r => total = r);
        // Until fails after 300 frames and reports everything that was printed.
        World.Until(() => high != null && total != null);
        Assert.Equal(400, high.list.Single(s => s.generateId == "svc-b").score);
        // The scores in the list must already be sorted highest first.
        Assert.Equal(high.list.Select(s => s.score).OrderByDescending(s => s), high.list.Select(s => s.score));
        Assert.Equal(Utility.GenerateId, total.list[0].generateId);
    }
}

public class RunRuleTests
{
    /// <summary>
    /// Loads scene 1 and waits three frames so that MyGameManager.gameManager is set.
    /// </summary>
    static MyGameManager Run()
    {
        World.Frames(1);
        Application.LoadLevel(1);
        World.Frames(3);
        return MyGameManager.gameManager;
    }

    static GameObject Place(GameObject prefab, BallManager ball, string tag)
    {
        // Spawning at the ball's position makes it collide in the next frames.
        GameObject g = UnityEngine.Object.Instantiate(prefab, ball.transform.position, Quaternion.identity);
        g.tag = tag;
        return g;
    }

    [Fact]
    public void RowsArePlacedAheadAndTheCameraKeepsUp()
    {
        MyGameManager run = Run();
        World.Frames(30);
        float z = run.transform.position.z;
        Assert.Contains(Host.Objects, g => g.name == "ColorZone(Clone)" && g.transform.position.z > z);
        Assert.Equal(z - 10, Host.Objects.Single(g => g.name == "Camera").transform.position.z, 3);
    }

    [Fact]
    public void AGateRuleTakesEffectAndTheNextGateUndoesIt()
    {
        MyGameManager run = Run();
        float speed = run.redBall.speed;
        // A gate with stageNum 2 sets the blue ball to 1.5 times the red ball's speed. The next
        // gate, left at its default stageNum, restores the speed.
        Place(run.stageManager.stageGate, run.redBall, "Untagged").GetComponent<StageGate>().stageNum = 2;
        World.Frames(2);
        Assert.Equal(speed * 1.5f, run.blueBall.speed);
        Place(run.stageManager.stageGate, run.redBall, "Untagged");
        World.Frames(2);
        Assert.Equal(speed, run.blueBall.speed);
        Assert.False(run.resulting);
    }

    [Fact]
    public void OwnZoneFadesOtherColourEndsTheRunUnlessInvincible()
    {
        MyGameManager run = Run();
        GameObject own = Place(run.stageManager.ObstaclePrefab[0], run.redBall, "Red");
        World.Frames(2);
        Assert.True(own.GetComponent<MeshRenderer>().material.GetColor("_TintColor").a < 0.25f);
        Assert.False(run.resulting);
        // While invisible is true, a zone of the other colour does not end the run. One frame
        // after it is cleared, the run has ended.
        ColorChengeManager.colorChengeManager.invisible = true;
        Place(run.stageManager.ObstaclePrefab[0], run.blueBall, "Red");
        World.Frames(2);
        Assert.False(run.resulting);
        ColorChengeManager.colorChengeManager.invisible = false;
        World.Frames(1);
        Assert.True(run.resulting);
        Assert.Contains("sound: SeDeath", World.Printed);
        // After death the red ball must not move sideways.
        float x = run.redBall.transform.position.x;
        World.Frames(5);
        Assert.Equal(x, run.redBall.transform.position.x);
    }

    [Fact]
    public void NoInterstitialFallsBackToUnityAdsWithTheServersChance()
    {
        World.Frames(1);
        World.Printed.Clear();
        // A judge value of 0 stops Unity Ads from showing. Once the server's AdChance of 101
        // arrives, the same call shows them.
        MainManager.UnityAdsJudge = 0;
        MainManager.AdCheck(false);
        Assert.DoesNotContain("ad: Unity Ads shown", World.Printed);
        World.Until(() => MainManager.UnityAdsJudge == 101);
        MainManager.AdCheck(false);
        Assert.Contains("ad: Unity Ads shown", World.Printed);
    }
}
