// The host's part of the program, which Unity plays for a built game: it starts the game-server stand-in,
// registers the two scene builders, loads scene 0, steps the player loop in game time, and is the game's
// screen and pointer. The tests start the game through this same code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Host
{
    private static GameServer server;
    private static int shownMessages, shownURLs;

    /// <summary>Starts the program: a fresh game state, as a new process has, then scene 0.</summary>
    public static void Start()
    {
        if (server == null)
        {
            server = GameServer.Start();
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_HOSTS")))
                Environment.SetEnvironmentVariable("GAME_HOSTS", server.HostMap);
        }
        ResetStatics();
        Engine.Reset();
        shownMessages = 0;
        shownURLs = Application.openedURLs.Count;
        Engine.RegisterScene((int)SceneName.Main, Scenes.MainScene);
        Engine.RegisterScene((int)SceneName.Farm, Scenes.FarmScene);
        Engine.LoadScene((int)SceneName.Main);
    }

    /// <summary>Ends the program: what the game saved is written out.</summary>
    public static void Stop() { PlayerPrefs.Save(); }

    private static List<(FieldInfo field, object value)> initialStatics;

    /// <summary>The game's own static state back to what a new process starts with (taken before the first run).</summary>
    private static void ResetStatics()
    {
        if (initialStatics == null)
        {
            Assembly game = typeof(LauncherBase).Assembly;
            List<Type> types = game.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
            types.AddRange(types.Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(ManagerBase<>))
                .Select(t => t.BaseType).ToList());
            initialStatics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
            return;
        }
        foreach (var (field, value) in initialStatics) field.SetValue(null, value);
    }

    /// <summary>
    /// One command: "wait seconds", "show", "click name" (that object's button), "swipe name name..." (press the
    /// pointer over the first object, drag over the others, release), "tap name" (press and release over it),
    /// "key KeyCode", or "Component.Method args..." (the handler a button calls, on the active object with it).
    /// </summary>
    public static string Execute(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "show":
                return Show();
            case "click":
                GameObject go = Find(string.Join(" ", words.Skip(1)));
                Button button = go.GetComponent<Button>();
                if (button == null) throw new ArgumentException(go.name + " has no button");
                string cover = CoveredBy(go);
                if (cover != null) return go.name + " is covered by " + cover + "\n";
                return button.Click() ? "" : go.name + " is not clickable\n";
            case "swipe":
            case "tap":
                Pointer(words.Skip(1).Select(Find).ToArray());
                return "";
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Step(0.02f);
                return "";
        }
        int dot = words[0].IndexOf('.');
        if (dot < 0) throw new ArgumentException("unknown command " + words[0]);
        Type type = PrefabReader.TypeNamed(words[0].Substring(0, dot));
        Component target = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Component>()).FirstOrDefault(type.IsInstanceOfType);
        if (target == null) throw new ArgumentException("no active " + type.Name);
        object result = UnityEvent.Call(target, words[0].Substring(dot + 1), words.Skip(1).ToArray());
        return result == null ? "" : result + "\n";
    }

    /// <summary>The panel manager if the game has made it (asking ManagerPanel.Instance would make it).</summary>
    private static ManagerPanel Panels() { return Engine.Roots.Select(r => r.GetComponent<ManagerPanel>()).FirstOrDefault(p => p != null); }

    /// <summary>The open panel that covers the object, as its full-screen mask takes the pointer: all but what is
    /// inside the top panel or drawn above the panels (a canvas on the Panel or Mask sorting layer).</summary>
    public static string CoveredBy(GameObject go)
    {
        ManagerPanel panels = Panels();
        if (panels == null || panels.openedPanelList.Count == 0) return null;
        Transform top = panels.openedPanelList.Peek().transform;
        for (Transform t = go.transform; t != null; t = t.parent) if (t == top) return null;
        Canvas canvas = go.GetComponentInParent<Canvas>();
        if (canvas != null && (canvas.sortingLayerName == "Panel" || canvas.sortingLayerName == "Mask")) return null;
        return top.name.Replace("(Clone)", "");
    }

    /// <summary>The active object of that name.</summary>
    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }

    /// <summary>Presses the pointer over the first object, moves it over each next one a frame at a time, and releases.</summary>
    public static void Pointer(params GameObject[] path)
    {
        Input.MovePointer(path[0].transform.position);
        Input.SetButton(true);
        Engine.Step(0.05f);
        foreach (GameObject go in path.Skip(1))
        {
            Input.MovePointer(go.transform.position);
            Engine.Step(0.05f);
        }
        Input.SetButton(false);
        Engine.Step(0.05f);
    }

    /// <summary>The screen: the scene, the open panels, every active text and every partly filled bar; then the
    /// platform calls and the addresses opened since the previous show.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + (SceneName)Engine.SceneIndex);
        ManagerPanel panels = Panels();
        if (panels != null)
            sb.AppendLine("panels: " + string.Join(" > ", panels.openedPanelList.Reverse().Select(p => p.name.Replace("(Clone)", ""))));
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Text text in root.GetComponentsInChildren<Text>())
                if (text.enabled && text.text.Length > 0) sb.AppendLine(Path(text.transform) + ": " + text.text.Replace("\n", " "));
            foreach (Image image in root.GetComponentsInChildren<Image>())
                if (image.fillAmount < 1) sb.AppendLine(Path(image.transform) + ": filled " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (string call in Platform.Messages.Skip(shownMessages)) sb.AppendLine("platform: " + call);
        foreach (string url in Application.openedURLs.Skip(shownURLs)) sb.AppendLine("opened: " + url);
        shownMessages = Platform.Messages.Count;
        shownURLs = Application.openedURLs.Count;
        return sb.ToString();
    }

    public static string Path(Transform t)
    {
        string path = t.name.Replace("(Clone)", "");
        for (Transform p = t.parent; p != null; p = p.parent) path = p.name.Replace("(Clone)", "") + "/" + path;
        return path;
    }
}
