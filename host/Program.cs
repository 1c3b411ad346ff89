// The host: does Unity's part for the game's scripts in a console. It opens MainScene, runs the frames,
// takes one command a line from stdin and prints what a player would see after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // Game time of one frame while waiting; commands themselves take no game time.
    public const float Step = 0.125f;

    public static int Main()
    {
        var data = Environment.GetEnvironmentVariable("SUDOKU_DATA");
        if (!string.IsNullOrEmpty(data)) Application.persistentDataPath = data;
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            try
            {
                if (!Execute(line)) return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine(Screen());
        }
        Engine.Quit();
        return 0;
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainScene");
        Frames(2, 0);
    }

    public static void Frames(int count, float deltaTime)
    {
        for (var i = 0; i < count; i++) Engine.Frame(deltaTime);
    }

    // Runs one command; false after quit.
    public static bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return true;
            case "click":
                Click(Engine.Find(words[1])?.GetComponent<Button>() ?? throw new ArgumentException("no button " + words[1]));
                break;
            case "num":
                Click(Board("InputPanel").GetComponentsInChildren<Text>().First(t => t.text == words[1]).transform.parent.GetComponent<Button>());
                break;
            case "tap":
                var cell = Board("GridBoard").GetComponentsInChildren<Cell>().First(c => c.Row == int.Parse(words[1]) - 1 && c.Col == int.Parse(words[2]) - 1);
                cell.OnPointerDown(new PointerEventData());
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step), Step);
                return true;
            case "pause":
            case "resume":
                Engine.ApplicationPause(words[0] == "pause");
                break;
            case "send":
                AndroidDevice.UnitySendMessage(words[1], words[2], string.Join(" ", words.Skip(3)));
                break;
            case "quit":
                Engine.Quit();
                return false;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        Frames(2, 0);
        return true;
    }

    static void Click(Button button)
    {
        if (button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke();
    }

    static GameObject Board(string name) => Engine.Find(name) ?? throw new ArgumentException("no " + name + " on screen");

    static T[] GetComponentsInChildren<T>(this GameObject go) =>
        Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject)
            .SelectMany(c => new[] { c.GetComponent<T>() }.Where(x => x != null).Concat(c.GetComponentsInChildren<T>())).ToArray();

    // The open scene: its active texts and buttons, the board, the number buttons and an open dialog.
    public static string Screen()
    {
        var screen = new StringBuilder("== " + Engine.ActiveScene + " ==\n");
        foreach (var root in Engine.Roots()) Show(root, screen);
        return screen.ToString();
    }

    static void Show(GameObject go, StringBuilder screen)
    {
        if (!go.activeSelf) return;
        if (go.name.EndsWith("(Clone)")) screen.AppendLine("-- " + go.name.Replace("(Clone)", "") + " --");
        var button = go.GetComponent<Button>();
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        if (go.name == "GridBoard")
        {
            ShowBoard(go.GetComponentsInChildren<Cell>(), screen);
            return;
        }
        if (go.name == "InputPanel")
        {
            screen.AppendLine("numbers: " + string.Join(" ", go.GetComponentsInChildren<Text>().Select(t => t.text)));
            return;
        }
        if (button != null)
        {
            var label = string.Join(" ", go.GetComponentsInChildren<Text>().Select(t => t.text));
            screen.AppendLine("[" + go.name + "]" + (label.Length > 0 ? " " + label : "")
                + (image != null && image.color.a < 1 ? " (faded to " + image.color.a + ")" : "")
                + (button.interactable ? "" : " (disabled)"));
            return;
        }
        if (text != null) screen.AppendLine(go.name + ": " + text.text);
        for (var i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, screen);
    }

    static void ShowBoard(Cell[] cells, StringBuilder screen)
    {
        var colors = GameParameterVar.Instance;
        var marks = new StringBuilder();
        screen.AppendLine("     1  2  3   4  5  6   7  8  9");
        for (var row = 0; row < 9; row++)
        {
            if (row % 3 == 0) screen.AppendLine("   +---------+---------+---------+");
            screen.Append(" " + (row + 1) + " |");
            for (var col = 0; col < 9; col++)
            {
                var cell = cells.First(c => c.Row == row && c.Col == col);
                var color = cell.GetComponent<Image>().color;
                var number = cell.transform.Find("Text").GetComponent<Text>();
                screen.Append(color.Equals(colors.selectSelfColor) ? '>' : color.Equals(colors.selectNormalColor) ? '+'
                    : color.Equals(colors.selectSameColor) ? '=' : color.Equals(colors.selectErrorColor) ? '#' : ' ');
                screen.Append(number.text.Length > 0 ? number.text : ".");
                screen.Append(number.text.Length > 0 && number.color.Equals(colors.errorTextColor) ? '!' : ' ');
                if (col % 3 == 2) screen.Append('|');
                var marked = cell.transform.Find("MarkGrid").gameObject.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
                if (marked.Length > 0) marks.Append(" r" + (row + 1) + "c" + (col + 1) + ": " + string.Join(" ", marked) + ";");
            }
            screen.AppendLine();
        }
        screen.AppendLine("   +---------+---------+---------+");
        screen.AppendLine("   > selected  + row/column/box  = same number  # clash  5! number in error colour");
        if (marks.Length > 0) screen.AppendLine("marks:" + marks);
    }
}
