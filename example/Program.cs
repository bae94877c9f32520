// The start: it does the engine's part for the game's scripts. It loads scene 0 as the engine would,
// runs the frames, and reads the player's commands, one a line, from standard input (see README).
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Application.LoadLevel(0);
Host.Frame();
for (string line; (line = Console.ReadLine()) != null && line != "quit";)
{
    string[] words = line.Split(' ', 2);
    string arg = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
        case "down":
        case "up":
            Input.Press(words[0] == "down");
            Host.Frame();
            break;
        case "wait":
            for (int i = 0; i < float.Parse(arg) * 60; i++) Host.Frame();
            break;
        case "click":
            Click(arg.Split(' '));
            Host.Frame();
            break;
        case "type":
            Host.Behaviours().OfType<InputField>().First(f => f.isActiveAndEnabled).text = arg;
            break;
        case "show":
            Show();
            break;
        case "pause":
            Host.Broadcast("OnApplicationPause", true);
            Host.Frame();
            break;
        default:
            Console.WriteLine("commands: down, up, wait SECONDS, click NAME [INT], type TEXT, show, pause, quit");
            break;
    }
}
Host.Broadcast("OnApplicationQuit");
PlayerPrefs.Save();
for (int i = 0; i < 60; i++) Host.Frame();

// As a UI button calls it: the newest active script with that public method.
static void Click(string[] words)
{
    foreach (MonoBehaviour b in Host.Behaviours().Reverse().Where(b => b.isActiveAndEnabled))
    {
        MethodInfo m = b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
        if (m == null) continue;
        m.Invoke(b, words.Length > 1 ? new object[] { int.Parse(words[1]) } : null);
        return;
    }
    Console.WriteLine("no button " + words[0]);
}

// The texts, images and toggles now on screen (a panel moved off it hides its parts).
static void Show()
{
    foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy && Math.Abs(g.transform.position.x) < 300 && Math.Abs(g.transform.position.y) < 800))
    {
        if (g.GetComponent<Text>() is Text t) Console.WriteLine($"text {g.name}: {t.text}");
        if (g.GetComponent<Image>() is Image i && i.sprite != null) Console.WriteLine($"image {g.name}: {i.sprite.name}");
        if (g.GetComponent<TextMesh>() is TextMesh m) Console.WriteLine($"text {g.name}: {m.text}");
        if (g.GetComponent<Toggle>() is Toggle o) Console.WriteLine($"toggle {g.name}: {(o.isOn ? "on" : "off")}");
    }
}
