// Stand-in for the game's ranking and user server (CrossLineWeb/rest): rows kept in memory, bound to 127.0.0.1.
namespace RankingServer;

public static class Server
{
    public static readonly List<Dictionary<string, string>> Users = new(), Rows = new(), DailyHistory = new(), CommonHistory = new();
    static readonly object Gate = new();
    static readonly (string Form, string Key)[] RankingFields =
    {
        ("country_code", "countryCode"), ("user_name", "userName"), ("score", "score"), ("daily", "daily"),
        ("total", "total"), ("int01", "int01"), ("int02", "int02"), ("int03", "int03"),
    };

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
        var adChance = builder.Configuration.GetValue("AdChance", 30);
        var app = builder.Build();
        Map(app, "user/register", f =>
        {
            var user = new Dictionary<string, string>(f) { ["generateId"] = Guid.NewGuid().ToString("N"), ["userId"] = (Users.Count + 1).ToString() };
            Users.Add(user);
            return UserJson(user);
        });
        Map(app, "user/login", f =>
        {
            var user = Users.Find(u => u["generateId"] == Get(f, "generateId"));
            return user == null ? new { userId = 0 } : UserJson(user);
        });
        Map(app, "user/updateDailyHistory", f => Append(DailyHistory, new() { ["generateId"] = Get(f, "generateId"), ["date"] = DateTime.Today.ToString("yyyy-MM-dd") }));
        Map(app, "history/insertCommonHistory", f => Append(CommonHistory, f));
        Map(app, "main/loadMain", f => new { data = new[] { new { int02 = adChance } } });
        Map(app, "ranking/replaceRanking", f => Change(Get(f, "generate_id"), row =>
        {
            foreach (var (form, key) in RankingFields.Where(p => f.ContainsKey(p.Form)))
            {
                row[key] = f[form];
            }
        }));
        Map(app, "ranking/updateScore", f => Change(Get(f, "generateId"), row =>
        {
            if (!long.TryParse(Get(row, "score"), out var old) || Num(f, "score") > old)
            {
                row["score"] = Num(f, "score").ToString();
            }
        }));
        Map(app, "ranking/updateTotal", f => Change(Get(f, "generateId"), row => row["total"] = Num(f, "total").ToString()));
        Map(app, "ranking/updateRankingName", f => Change(Get(f, "generateId"), row => row["userName"] = Get(f, "userName")));
        Map(app, "ranking/loadRankingHigh", f => List("score"));
        Map(app, "ranking/loadRankingTotal", f => List("total"));
        return app;
    }

    static void Main(string[] args) => Create(args).Run();

    static void Map(WebApplication app, string route, Func<Dictionary<string, string>, object> handle)
    {
        app.MapPost("/CrossLineWeb/rest/" + route, async (HttpContext ctx) =>
        {
            var form = ctx.Request.HasFormContentType ? (await ctx.Request.ReadFormAsync()).ToDictionary(p => p.Key, p => p.Value.ToString()) : new();
            Console.WriteLine("server: " + route + " " + string.Join("&", form.Select(p => p.Key + "=" + p.Value)));
            lock (Gate)
            {
                return Results.Json(handle(form));
            }
        });
    }

    static string Get(Dictionary<string, string> d, string key) => d.GetValueOrDefault(key) ?? "";

    static long Num(Dictionary<string, string> d, string key) => long.TryParse(Get(d, key), out var n) ? n : 0;

    static object UserJson(Dictionary<string, string> u) => new { generateId = u["generateId"], userId = Num(u, "userId") };

    static object Append(List<Dictionary<string, string>> list, Dictionary<string, string> row)
    {
        list.Add(row);
        return new { status = true };
    }

    static object Change(string id, Action<Dictionary<string, string>> change)
    {
        if (id == "")
        {
            return new { status = false };
        }
        var row = Rows.Find(r => r["generateId"] == id);
        if (row == null)
        {
            row = new() { ["generateId"] = id };
            Rows.Add(row);
        }
        change(row);
        row["updateDatetime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        return new { status = true };
    }

    static object List(string key) => new
    {
        list = Rows.OrderByDescending(r => Num(r, key)).Take(100).Select(r => new
        {
            generateId = r["generateId"], countryCode = Get(r, "countryCode"), userName = Get(r, "userName"),
            score = Num(r, "score"), daily = Num(r, "daily"), total = Num(r, "total"),
            int01 = Num(r, "int01"), int02 = Num(r, "int02"), int03 = Num(r, "int03"), updateDatetime = Get(r, "updateDatetime"),
        }).ToList(),
    };
}
