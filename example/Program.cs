// The engine's part: loads the scenes that Scenes builds, runs the stand-in's frames, and takes
// the player's presses from standard input, a command a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    static int soundsShown;
    static int loadingShown = -1;

    public static void Main(string[] args)
    {
        Execute("load " + (args.Length > 0 ? args[0] : "0"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Execute(line);
        }
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (!Run(words)) Console.WriteLine("can't read: " + line);
        }
        catch (FormatException)
        {
            Console.WriteLine("can't read: " + line);
        }
        Show();
        Console.WriteLine(Status());
    }

    static bool Run(string[] w)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        switch (w.Length > 0 ? w[0] : "")
        {
            case "load" when w.Length == 2:
                EngineLoop.buildScene = Scenes.Build;
                EngineLoop.LoadScene(int.Parse(w[1]));
                return true;
            case "pref" when w.Length >= 3:
                string key = string.Join(" ", w.Skip(1).Take(w.Length - 2));
                if (w[^1].Contains('.')) PlayerPrefs.SetFloat(key, float.Parse(w[^1], c));
                else PlayerPrefs.SetInt(key, int.Parse(w[^1]));
                return true;
            case "wait" when w.Length == 2:
                for (int i = (int)Math.Round(float.Parse(w[1], c) / EngineLoop.frameTime); i > 0; i--) Frame();
                return true;
            case "key" when w.Length == 2 && w[1] == "escape":
                EngineLoop.PressKey(KeyCode.Escape);
                Frame();
                return true;
            case "click" when w.Length == 3 || w.Length == 4:
                Click(w[1], w[2], w.Skip(3).Select(int.Parse).Cast<object>().ToArray());
                return true;
            case "move" when w.Length == 5:
                GameObject go = Find(w[1]);
                if (go) go.transform.position = new Vector3(float.Parse(w[2], c), float.Parse(w[3], c), float.Parse(w[4], c));
                Frame();
                return true;
            case "show" when w.Length == 2:
                Inspect(w[1]);
                return true;
        }
        return false;
    }

    static void Frame()
    {
        EngineLoop.Frame();
        Show();
    }

    // The object of that name, an active one first.
    static GameObject Find(string name)
    {
        GameObject go = EngineLoop.Objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        if (!go) Console.WriteLine("no object " + name);
        return go;
    }

    static void Click(string name, string method, object[] args)
    {
        GameObject go = Find(name);
        if (!go) return;
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, args.Select(a => a.GetType()).ToArray());
            if (m == null) continue;
            try
            {
                m.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
            return;
        }
        Console.WriteLine("no button " + method + " on " + name);
    }

    // What the screen shows of each object of that name, then its scripts' public fields.
    static void Inspect(string name)
    {
        if (!Find(name)) return;
        foreach (GameObject go in EngineLoop.Objects.Where(g => g.name == name))
        {
            Transform t = go.transform;
            string shown = name + ": " + (go.activeInHierarchy ? "shown" : "hidden") + ", root " + t.root.name + ", at " + t.position + ", facing " + t.eulerAngles;
            var label = go.GetComponent<UnityEngine.UI.Text>();
            var image = go.GetComponent<UnityEngine.UI.Image>();
            var renderer = go.GetComponent<Renderer>();
            if (label) shown += ", text \"" + label.text + "\"";
            if (image) shown += ", fill " + Text(image.fillAmount);
            if (renderer) shown += ", materials " + Text(renderer.materials);
            Console.WriteLine(shown);
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                Console.WriteLine(script.GetType().Name + (script.enabled ? " enabled" : " disabled"));
                foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!f.IsDefined(typeof(HideInInspector)) && !f.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour))) Console.WriteLine(script.GetType().Name + "." + f.Name + " = " + Text(f.GetValue(script)));
                }
            }
        }
    }

    static string Text(object value)
    {
        if (value == null || value is UnityEngine.Object o && !o) return "None";
        if (value is UnityEngine.Object named) return named.name;
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "None";
    }

    // The sounds played and the loading bar's percentage, as they happen.
    static void Show()
    {
        if (soundsShown > AudioSource.played.Count) soundsShown = 0;
        for (; soundsShown < AudioSource.played.Count; soundsShown++) Console.WriteLine("sound " + AudioSource.played[soundsShown]);
        var bar = GUI.drawn.FirstOrDefault(d => d.texture && d.texture.name == "blue");
        int percent = bar.texture ? (int)(bar.rect.width * 100 / Screen.width) / 10 * 10 : -1;
        if (percent > loadingShown) Console.WriteLine("loading " + percent + "%");
        loadingShown = percent;
    }

    public static string Status()
    {
        string status = "scene " + Application.loadedLevel;
        var game = (GameControllerScript)UnityEngine.Object.FindObjectOfType(typeof(GameControllerScript));
        if (game)
        {
            GameObject[] dialogues = { game.objectiveDialogue, game.controlDialogue, game.gameplayDialogue, game.pauseDialogue, game.levelClearDialogue, game.gameOverDialogue, game.loadingDialogue };
            status += " | " + game.currentState + " " + string.Join(",", dialogues.Where(d => d.activeSelf).Select(d => d.name))
                + " | time " + game.gameTime.text + " | score " + game.gameScoreDisplay.text;
        }
        return status + " | Cash " + PlayerPrefs.GetInt("Cash");
    }
}
