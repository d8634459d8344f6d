// The start: a console program that does the engine's part. It loads the Menu scene, then reads
// commands from standard input, one a line, and runs one simulated second of frames after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>The optional first argument names the PlayerPrefs file.</summary>
    public static void Main(string[] args)
    {
        PlayerPrefs.Open(args.Length > 0 ? args[0] : "prefs.txt");
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Run(1);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string rest = words.Length > 1 ? words[1] : "";
            float seconds = 1;
            Action input = null;
            switch (words[0])
            {
                case "click":
                    input = () => Click(rest);
                    break;
                case "swipe":
                    float[] delta = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
                    input = () => Swipe(delta[0], delta[1]);
                    break;
                case "press":
                    KeyCode key = Enum.Parse<KeyCode>(rest, true);
                    input = () => Input.held.Add(key);
                    break;
                case "wait":
                    seconds += Number(rest);
                    break;
                case "show":
                    Show();
                    continue;
                default:
                    Console.WriteLine("Commands: click NAME, swipe DX DY, press KEY, wait SECONDS, show, quit");
                    continue;
            }
            Run(seconds, input);
        }
        // Unity writes PlayerPrefs when the application quits.
        PlayerPrefs.Save();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Runs frames; the input goes in the first of them, and a key is held for that frame only.</summary>
    static void Run(float seconds, Action input = null)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.step); i++)
        {
            Engine.Frame(i == 0 ? input : null);
            Input.held.Clear();
        }
    }

    static IEnumerable<T> Live<T>() => GameObject.live.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>());

    static bool Hidden(Transform transform) => transform != null && (transform.localScale.x == 0 || Hidden(transform.parent));

    static string Label(Button button) => button.transform.childCount > 0 ? button.transform.GetChild(0).GetComponent<TextMeshProUGUI>()?.text : null;

    static bool Pressable(Button button) => button.enabled && button.interactable && !Hidden(button.transform);

    /// <summary>The topmost pressable button named so, or whose first child's text reads so.</summary>
    static void Click(string name)
    {
        Button button = Live<Button>().LastOrDefault(b => Pressable(b) && (b.gameObject.name == name || Label(b) == name));
        if (button == null)
        {
            Console.WriteLine("No button to press: " + name);
            return;
        }
        button.onClick.Invoke();
    }

    /// <summary>Drags from the middle of the screen through the drag handlers.</summary>
    static void Swipe(float dx, float dy)
    {
        var start = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        var end = new PointerEventData { position = start.position + new Vector2(dx, dy) };
        Live<IBeginDragHandler>().FirstOrDefault()?.OnBeginDrag(start);
        Live<IDragHandler>().FirstOrDefault()?.OnDrag(end);
        Live<IEndDragHandler>().FirstOrDefault()?.OnEndDrag(end);
    }

    /// <summary>What the screen would show: the background colour, texts, buttons, open panels, and a level's board.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.active);
        Console.WriteLine("background: " + GameObject.FindGameObjectWithTag("BG")?.GetComponent<Image>().color);
        foreach (TextMeshProUGUI text in Live<TextMeshProUGUI>())
        {
            Console.WriteLine($"text {text.gameObject.name}: {text.text}{(Hidden(text.transform) ? " (hidden)" : "")}");
        }
        foreach (Button button in Live<Button>())
        {
            string label = Label(button) != null ? $" \"{Label(button)}\"" : "";
            Console.WriteLine($"button {button.gameObject.name}{label}: {(Pressable(button) ? "pressable" : "not pressable")}, sprite {button.image?.sprite?.name ?? "none"}, {button.image?.color}");
        }
        foreach (MonoBehaviour panel in Live<MonoBehaviour>().Where(m => m is ConsentController || m is RateGameController || m is RestorePurshases))
        {
            if (!Hidden(panel.transform))
            {
                Console.WriteLine("panel open: " + panel.gameObject.name);
            }
        }
        GameController game = Live<GameController>().FirstOrDefault();
        if (game != null)
        {
            ShowBoard(game);
        }
    }

    /// <summary>Top row first: '#' a contrary cell, '.' a friendly one, 'o' a fill, 'P' the player, 'T' the target.</summary>
    static void ShowBoard(GameController game)
    {
        Console.WriteLine("board:");
        for (int y = (int)game.levelScale.y - 1; game.cells != null && y >= 0; y--)
        {
            string row = "";
            for (int x = 0; x < game.levelScale.x; x++)
            {
                var at = new Vector2(x, y);
                UnitController cell = game.cells[x, y];
                row += game.player.position == at ? 'P' : game.target.position == at ? 'T' : game.fills[x, y] != null ? 'o'
                    : cell == null ? ' ' : cell.color.ToString() == game.contrariColor.ToString() ? '#' : '.';
            }
            Console.WriteLine("  " + row);
        }
        Console.WriteLine("tutorial: " + (GameObject.live.Any(go => go.name == "Tutorial(Clone)") ? "yes" : "no"));
        Console.WriteLine("star: " + (GameObject.live.Any(go => go.name == "Star(Clone)") ? "yes" : "no"));
    }
}
