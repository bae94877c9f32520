/*
 * Builds in code the assets, prefabs and scenes that the game's scripts expect, and registers them
 * with Host. Register must run before any scene loads, because the scene methods read the
 * materials, prefabs and effects that it keeps in static fields. Each scene method creates its
 * objects and passes their references to scripts through Add, which writes fields by name with
 * reflection. While a scene builds, Host skips Awake; LoadNow wakes the new objects afterwards, so
 * every field set here is in place before any Awake runs. Make and the Text and Image helpers give
 * each object they create a RectTransform and a parent.
 */
using System.Reflection;
using Cross.Android.Ad;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part that a Unity project keeps in its scene and prefab files, made in code: the assets,
/// the prefabs and the three scenes, with the [SerializeField] fields filled as the scene loader fills them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index 0 is red and 1 is blue in all three arrays, and every scene build reuses these same
    /// instances.
    /// </summary>
    static readonly Material[] ball = { new Material("BallRed"), new Material("BallBlue") };
    static readonly Material[] trail = { new Material("TrailRed"), new Material("TrailBlue") };
    static readonly Material[] zone = { new Material("ZoneRed"), new Material("ZoneBlue") };
    /// <summary>
    /// Set by Register and read by the scene methods, so they stay null until Register has run.
    /// </summary>
    static GameObject[] obstacles, deathEffects;
    static GameObject gate;

    public static void Register()
    {
        // Built as prefabs so that they stay out of every scene; index 0 is red and 1 is blue,
        // which matches Ball's pick of deathEffects[plusOrMinus > 0 ? 0 : 1].
        deathEffects = new[] { Effect("DeathRed"), Effect("DeathBlue") };
        // StageManager receives this array as ObstaclePrefab in this order; each prefab gets a
        // Collider, a MeshRenderer and its own scale, and RiseZone gets no script.
        obstacles = new[]
        {
            Prefab("ColorZone", new Vector3(2.5f, 1, 1), g => Add<Obstacle>(g, "redMaterial", zone[0], "blueMaterial", zone[1])),
            Prefab("PassingWidth", Vector3.one, g => Add<Passingwidth>(g)),
            Prefab("Laser", new Vector3(0.3f, 1, 2), g => Add<MoveBar>(g)),
            Prefab("RiseZone", new Vector3(1, 8, 1), g => { }),
        };
        // The gate root carries the TextMesh and StageGate; its Glass-tagged child is a 15 by 10
        // by 0.5 collider, and StageGate recolours that child's SpriteRenderer.
        gate = Host.Prefab(() =>
        {
            var g = new GameObject("StageGate");
            var glass = Make("Glass", g, typeof(Collider));
            glass.tag = "Glass";
            glass.transform.localScale = new Vector3(15, 10, 0.5f);
            // StageGate reads these five colours at the index of a StageRule value.
            Add<StageGate>(g, "textMesh", g.AddComponent<TextMesh>(), "glassSprite", glass.AddComponent<SpriteRenderer>(),
                "ruleColors", new[] { Color.white, new Color(0, 0, 1), new Color(1, 0, 0), new Color(0.5f, 0.5f, 0.5f), new Color(1, 1, 0) });
            return g;
        });
        // The order of registration sets the index that Application.LoadLevel(int) uses: Main is
        // 0, Stage is 1 and Game is 2. The name Game builds the title screen, so MyGameManager's
        // LoadLevel("Game") goes back to the title.
        Host.AddScene("Main", MainScene);
        Host.AddScene("Stage", Stage);
        Host.AddScene("Game", TitleScene);
    }

    static void MainScene()
    {
        Add<global::Main>(new GameObject("Main"));
        var managers = new GameObject("Managers");
        Add<ColorChengeManager>(managers, "ballMaterial", ball, "ballTrailMaterial", trail, "zoneMaterial", zone,
            "colors", new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 0.5f, 0), new Color(0, 0.8f, 0.8f),
                new Color(1, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(0.5f, 0, 1) },
            "ballDeathEffect", deathEffects.Select(e => e.GetComponent<ParticleSystem>()).ToArray());
        // Ad creates both ad objects inactive, so AdController's OnEnable runs only once a script
        // activates them.
        Add<MainManager>(managers, "banner", Ad("banner", managers), "interstitial", Ad("interstitial", managers));
        Add<LoginTimer>(managers);
        // One empty clip per Audio name; Enum.GetNames lists the names in order of value, so
        // clips[(int)Audio.X] is X's clip as long as the values run 0, 1, 2 and so on.
        Add<SoundManager>(managers, "bgmSource", managers.AddComponent<AudioSource>(), "seSource", managers.AddComponent<AudioSource>(),
            "clips", Enum.GetNames<Audio>().Select(n => new AudioClip { name = n }).ToArray());
    }

    static void Stage()
    {
        var runner = new GameObject("GameManager");
        // StageData.json is read from the program's folder each time the Stage scene loads, and a
        // missing file throws at this point.
        var stage = Add<StageManager>(new GameObject("StageManager"), "ObstaclePrefab", obstacles, "stageGate", gate,
            "stageData", Cross.JsonMapper.ToObject<StageData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StageData.json"))));
        // The speed of 20 replaces MyGameManager's own default of 10.
        Add<MyGameManager>(runner, "stageManager", stage, "redBall", Ball(runner, "Red", 1), "blueBall", Ball(runner, "Blue", -1), "speed", 20f);
        // The two walls, at x = -8 and x = 8, are children of the runner, so they move forward
        // with it; each is 10 long in z.
        foreach (float side in new[] { -8f, 8f })
        {
            var wall = Make("Wall", runner, typeof(Collider));
            wall.transform.localPosition = new Vector3(side, 2, 0);
            wall.transform.localScale = new Vector3(1, 1, 10);
        }
        Add<CameraHoming>(new GameObject("Camera"), "target", runner.transform, "offset", new Vector3(0, 10, -10));
    }

    /// <summary>
    /// plusOrMinus 1 places the red ball at x = -1.5 with direction -1 and deathEffects[0]; -1
    /// places the blue ball at x = 1.5 with direction 1 and deathEffects[1]. The ball is a child of
    /// the runner, so it travels with the GameManager object.
    /// </summary>
    static BallManager Ball(GameObject runner, string color, float plusOrMinus)
    {
        var g = Make(color, runner, typeof(Collider));
        g.tag = "Ball";
        g.transform.localPosition = new Vector3(-1.5f * plusOrMinus, 2, 0);
        return Add<BallManager>(g, "gameManager", runner.GetComponent<MyGameManager>(), "arrowTagName", color,
            "effectHead", Make("EffectHead", g), "deathEffectPrefab", deathEffects[plusOrMinus > 0 ? 0 : 1],
            "ballMesh", g.AddComponent<MeshRenderer>(), "speed", 4f, "plusOrMinus", plusOrMinus, "direction", -plusOrMinus,
            "stayParticle", g.AddComponent<ParticleSystem>(), "ballTouchParticle", g.AddComponent<ParticleSystem>());
    }

    static void TitleScene()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        // The indices follow this list: [..2] is SoundOn and SoundOff, [2..5] is Title, GameOver
        // and BestScore, 5 and 6 are the tab sprites, 7 is Share and 8 is Logo.
        Sprite[] sprites = "SoundOn SoundOff Title GameOver BestScore TabOn TabOff Share Logo".Split(' ').Select(n => new Sprite { name = n }).ToArray();
        GameObject left = Make("LeftIcons", canvas), right = Make("RightIcons", canvas), share = Make("ShareButton", canvas);
        // Program's show lists only objects with |x| < 300 and |y| < 800, so the icon columns at
        // ±300 and the panels at y 800 and -1600 stay unlisted until a script moves them.
        left.transform.localPosition = new Vector3(-300, 0);
        right.transform.localPosition = new Vector3(300, 0);
        share.SetActive(false);
        GameObject colorPanel = Make("ColorPanel", canvas), helpPanel = Make("HelpPanel", canvas);
        colorPanel.transform.localPosition = new Vector3(0, 800);
        helpPanel.transform.localPosition = new Vector3(0, -1600);
        Text("Help", helpPanel, "HELP");

        var dialog = Make("RankingDialog", canvas);
        dialog.SetActive(false);
        var content = Make("Content", dialog);
        // The item starts inactive, so its scripts are not woken; RankingManager receives it as
        // rankingItem together with an empty rankingItemList.
        var item = Make("RankingItem", content);
        item.SetActive(false);
        Add<RankingItem>(item, "numberText", Text("Number", item), "scoreText", Text("Score", item), "nameText", Text("Name", item),
            "DateText", Text("Date", item), "countryText", Text("Country", item));
        Add<RankingManager>(dialog, "rankingItem", item.GetComponent<RankingItem>(), "content", content.transform,
            "rankingItemList", new List<RankingItem>(), "scoreTab", Image("ScoreTab", dialog), "totalTab", Image("TotalTab", dialog),
            "tab1", sprites[5], "tab2", sprites[6], "userRankingText", Text("RankingTitle", dialog),
            "userYourNumberText", Text("YourNumber", dialog), "userScoreText", Text("YourScore", dialog),
            "inputField", Add<InputField>(Make("NameInput", dialog)));

        var balls = new GameObject("TitleBalls");
        // Title gets every title-screen part at once; the sound button sits under RightIcons and
        // the Muteki text under LeftIcons, so they move with those columns, and the four colour
        // toggles sit under ColorPanel.
        Add<Title>(new GameObject("Title"), "redBall", TitleBall("Red", balls), "blueBall", TitleBall("Blue", balls),
            "soundButtonImage", Image("SoundButton", right), "soundButtonImageSprite", sprites[..2],
            "titleImage", Image("TitleImage", canvas), "titleImageSprite", sprites[2..5],
            "sharePanelImages", new[] { Image("SharePanel", share, sprites[7]) }, "startFeadInImages", new[] { Image("Logo", canvas, sprites[8]) },
            "tapStartLayoutText", Text("TapStart", canvas, "TAP TO START"), "bestScoreText", Text("BestScore", canvas),
            "scoreText", Text("Score", canvas), "mutekiSwith", Text("Muteki", left, "無敵OFF"),
            "colorSetToggles", Enumerable.Range(0, 4).Select(i => Add<Toggle>(Make("Color" + i, colorPanel))).ToArray(),
            "leftIconsHead", left, "rightIconsHead", right, "colorChengePanelHead", colorPanel, "helpPanelHead", helpPanel,
            "rankingDialog", dialog, "shareButton", share, "particleSystemRenderer", balls.AddComponent<ParticleSystemRenderer>());
    }

    /// <summary>
    /// Title balls get no collider, no gameManager and no speed, and both of their particle systems
    /// are added to the shared TitleBalls parent rather than to the ball.
    /// </summary>
    static BallManager TitleBall(string color, GameObject parent) => Add<BallManager>(Make(color, parent), "arrowTagName", color,
        "stayParticle", parent.AddComponent<ParticleSystem>(), "ballTouchParticle", parent.AddComponent<ParticleSystem>());

    /// <summary>
    /// Host.Prefab keeps the result out of the scene and unwoken; only the copies that Instantiate
    /// makes get Awake.
    /// </summary>
    static GameObject Prefab(string name, Vector3 scale, Action<GameObject> script) => Host.Prefab(() =>
    {
        var g = new GameObject(name, typeof(Collider), typeof(MeshRenderer));
        g.transform.localScale = scale;
        script(g);
        return g;
    });

    static GameObject Effect(string name) => Host.Prefab(() =>
    {
        var g = new GameObject(name);
        // DestroyObjecter gets its own ParticleSystem, a destroyTime of one second and an Emit
        // count of 30.
        Add<DestroyObjecter>(g, "particleSystem", g.AddComponent<ParticleSystem>(), "destroyTime", 1f, "Emit", 30);
        return g;
    });

    static AdController Ad(string name, GameObject parent)
    {
        var g = Make(name, parent);
        g.SetActive(false);
        return g.AddComponent<AdController>();
    }

    /// <summary>
    /// The RectTransform is always appended, so Host makes it the object's transform; SetParent
    /// with false keeps the zero local position, which puts the object at its parent's position.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        var g = new GameObject(name, types.Append(typeof(RectTransform)).ToArray());
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    /// <summary>
    /// Text defaults to an empty string and Image to no sprite; Program's show prints an image only
    /// when it has a sprite.
    /// </summary>
    static Text Text(string name, GameObject parent, string text = "") => Add<Text>(Make(name, parent), "text", text);
    static Image Image(string name, GameObject parent, Sprite sprite = null) => Add<Image>(Make(name, parent), "sprite", sprite);

    /// <summary>Adds the script and fills its fields by name, public or [SerializeField].</summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component
    {
        // An existing component of type T is reused, so a second Add on the same object fills the
        // same script again instead of adding another one.
        T c = g.GetComponent<T>() ?? g.AddComponent<T>();
        // fields alternates names and values, so ("speed", 4f) sets speed to 4; an odd count
        // throws IndexOutOfRangeException on the last name.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo f = null;
            // The search walks from T up through its base types, so private fields declared in a
            // base class are found; a name that matches nowhere reaches a null type and throws
            // NullReferenceException.
            for (Type t = typeof(T); f == null; t = t.BaseType) f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(c, fields[i + 1]);
        }
        return c;
    }
}
