using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Game.Core;
using Game.Event;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game as a player drives it through the host: taps, clicks, keys and frames.
public class GameTests : TestBase
{
    string start;

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Assert.True(Host.Execute(command));
    }

    static Cell At(int index) => Engine.Find("GridBoard").transform.GetChild(index).GetComponent<Cell>();
    static string Num(int index) => At(index).transform.Find("Text").GetComponent<Text>().text;
    static Color Back(int index) => At(index).GetComponent<Image>().color;
    static string Text(string name) => Engine.Find(name).GetComponent<Text>().text;
    static string Library => new string(GameCtrl.Instance.GetLibrary());
    static string Answer => new string(GameCtrl.Instance.GetAnswer());
    static GameParameterVar Colors => GameParameterVar.Instance;
    static string Tap(int index) => "tap " + (index / 9 + 1) + " " + (index % 9 + 1);
    int[] Blanks => Enumerable.Range(0, 81).Where(i => start[i] == '0').ToArray();

    void NewGame()
    {
        Host.Start();
        Do("click NewGameBtn");
        start = Library;
    }

    void FillAllBut(int left)
    {
        foreach (var i in Blanks.Skip(left)) Do(Tap(i), "num " + Answer[i]);
    }

    [Fact]
    public void StartUpInitialisesThePlatformAndSignalsReadyAFrameLater()
    {
        var ready = 0;
        Reg.EventDispatcher.AddEventListener<AppEvent>("startupReady", e => ready++);
        AndroidDevice.Answer("getUserKeyword", "sudoku free");
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        Engine.Frame(0);
        Assert.Equal(0, ready);
        Assert.Equal("sudoku free", KVStorage.GetString(BridgeChecker.LAUNCHER_KEYWORD));
        Assert.Equal(1, Sent("syncTimestamp()"));
        Assert.Equal(60, Application.targetFrameRate);
        Engine.Frame(0);
        Assert.Equal(1, ready);
    }

    [Fact]
    public void MainMenuShowsNewGameOrTheSavedGame()
    {
        Host.Start();
        Assert.Equal("== MainScene ==\n[NewGameBtn]\n", Host.Screen());
        KVStorage.SetBool("HasLastLevelRecord", true);
        KVStorage.SetFloat("LastLevelTimer", 65.4f);
        KVStorage.SetInt("LastExitLevelType", 2);
        Host.Start();
        Assert.Equal("== MainScene ==\n[ContinueBtn] 困难 - 01:05\n", Host.Screen());
    }

    [Fact]
    public void NewGameOpensTheSavedEasyLevelWithItsGivens()
    {
        KVStorage.SetInt("CurNormalLevelEasy", 2);
        NewGame();
        Assert.Equal("GameScene", Engine.ActiveScene);
        Game.Data.DataManager.Instance.LoadLevelData(Game.Data.LevelDegree.Easy);
        Assert.Equal(Game.Data.DataManager.Instance.GetLevelData(2).library, start);
        Assert.All(Enumerable.Range(0, 81), i => Assert.Equal(start[i] == '0' ? "" : start[i].ToString(), Num(i)));
        Assert.Equal("简单", Text("LevelDegree"));
        Assert.Contains("numbers: 1 2 3 4 5 6 7 8 9\n", Host.Screen());
        Do("wait 65");
        Assert.Equal("01 : 05", Text("Timer"));
        Assert.True(KVStorage.GetBool("HasLastLevelRecord"));
    }

    [Fact]
    public void TapHighlightsItsRowColumnBoxAndEqualNumbers()
    {
        NewGame();
        var given = Enumerable.Range(0, 81).First(i => start[i] != '0');
        Do(Tap(given));
        for (var i = 0; i < 81; i++)
        {
            var near = i / 9 == given / 9 || i % 9 == given % 9 || i / 27 == given / 27 && i % 9 / 3 == given % 9 / 3;
            var expected = i == given ? Colors.selectSelfColor : start[i] == start[given] ? Colors.selectSameColor
                : near ? Colors.selectNormalColor : Color.white;
            Assert.Equal(expected, Back(i));
        }
    }

    [Fact]
    public void NumbersGoIntoBlankCellsAndClashesShowInRed()
    {
        NewGame();
        var blank = Blanks[0];
        var clash = Enumerable.Range(0, 81).First(i => i / 9 == blank / 9 && start[i] != '0');
        Do(Tap(blank), "num " + Answer[blank]);
        Assert.Equal(Answer[blank].ToString(), Num(blank));
        Assert.Equal(Colors.normalTextColor, At(blank).transform.Find("Text").GetComponent<Text>().color);
        Do("num " + start[clash]);
        Assert.Equal(start[clash].ToString(), Num(blank));
        Assert.Equal(Colors.errorTextColor, At(blank).transform.Find("Text").GetComponent<Text>().color);
        Assert.Equal(Colors.selectErrorColor, Back(clash));
        Assert.Contains("#" + start[clash], Host.Screen());
        Do(Tap(clash), "num " + (start[clash] % 9 + 1));
        Assert.Equal(start[clash].ToString(), Num(clash));
    }

    [Fact]
    public void TheLastRightNumberFinishesTheLevel()
    {
        NewGame();
        FillAllBut(1);
        var last = Blanks[0];
        var given = System.Array.IndexOf(start.ToCharArray(), start.First(c => c != '0'));
        Do(Tap(given), "num " + (start[given] % 9 + 1), "click BackOut", "click Hint");
        Assert.Equal(start[given], Library[given]);
        Do("wait 5", Tap(last), "num " + (Answer[last] % 9 + 1));
        Assert.Null(Engine.Find("LevelFinishDialog(Clone)"));
        Do("num " + Answer[last]);
        Assert.Equal(Answer, Library);
        Assert.Contains("\nLevelDegree: 难度：简单\nUseTime: 00 : 05\n", Host.Screen());
        Assert.Equal(2, KVStorage.GetInt("CurNormalLevelEasy"));
        Do("wait 3");
        Assert.Equal("00 : 05", Engine.Find("Timer").GetComponent<Text>().text);
        Do("click NextLevelBtn");
        Assert.Equal("GameScene", Engine.ActiveScene);
        Assert.Null(Engine.Find("LevelFinishDialog(Clone)"));
        Assert.NotEqual(start, Library);
    }

    [Fact]
    public void KeyFFinishesTheLevel()
    {
        NewGame();
        Do("key F");
        Assert.Contains("-- LevelFinishDialog --\nLevelDegree: 难度：简单\nUseTime: 00 : 00\n[NextLevelBtn]\n", Host.Screen());
        Assert.Equal(2, KVStorage.GetInt("CurNormalLevelEasy"));
    }

    [Fact]
    public void EraseAndClearAllTakeNumbersOffBoardAndCheck()
    {
        NewGame();
        var (a, b) = (Blanks[0], Blanks[1]);
        Do(Tap(a), "num " + Answer[a], Tap(b), "num " + Answer[b], "click Erasure");
        Assert.Equal("", Num(b));
        Assert.Equal('0', Library[b]);
        Assert.Equal(Answer[a], Library[a]);
        Do("num 1", "click ClearAll");
        Assert.Equal(start, Library);
        Assert.All(Blanks, i => Assert.Equal("", Num(i)));
        Assert.Contains(Blanks, i => Library[i] == '0');
    }

    [Fact]
    public void MarkModeSetsPencilMarks()
    {
        NewGame();
        var cell = Blanks[0];
        string Marks() => string.Join(" ", Enumerable.Range(0, 9).Select(i => At(cell).transform.Find("MarkGrid").GetChild(i))
            .Where(slot => slot.childCount > 0).Select(slot => slot.gameObject.name));
        Do(Tap(cell), "num " + Answer[cell], "click Mark");
        Assert.Equal(0.5f, Engine.Find("Mark").GetComponent<Image>().color.a);
        Do("num 2", "num 7");
        Assert.Equal("", Num(cell));
        Assert.Equal('0', Library[cell]);
        Assert.Equal("2 7", Marks());
        Assert.Contains("r" + (cell / 9 + 1) + "c" + (cell % 9 + 1) + ": 2 7;", Host.Screen());
        Do("click Erasure");
        Assert.Equal("", Marks());
        Do("num 4", "click Mark");
        Assert.Equal(1f, Engine.Find("Mark").GetComponent<Image>().color.a);
        Do("num " + Answer[cell]);
        Assert.Equal("", Marks());
        Assert.Equal(Answer[cell], Library[cell]);
        Do("click Mark", "click Erasure");
        Assert.Equal("", Num(cell));
        Assert.Equal('0', Library[cell]);
    }

    [Fact]
    public void HintFillsTheAnswerAndCanFinishTheLevel()
    {
        NewGame();
        FillAllBut(2);
        Do(Tap(Blanks[1]), "click Hint");
        Assert.Equal(Answer[Blanks[1]], Library[Blanks[1]]);
        Do("click Mark", Tap(Blanks[0]), "click Hint");
        Assert.Equal(Answer[Blanks[0]].ToString(), Num(Blanks[0]));
        Assert.NotNull(Engine.Find("LevelFinishDialog(Clone)"));
    }

    [Fact]
    public void BackOutRestoresTheNumberBeforeTheLastChange()
    {
        NewGame();
        var cell = Blanks[0];
        Do(Tap(cell), "num 3", "num 5", "click BackOut");
        Assert.Equal("3", Num(cell));
        Assert.Equal('3', Library[cell]);
        Do("click Erasure", "click BackOut");
        Assert.Equal("3", Num(cell));
        Do(Tap(Blanks[1]), "num 4", "click BackOut");
        Assert.Equal("", Num(Blanks[1]));
        Assert.Equal('0', Library[Blanks[1]]);
        Do("num 4", "num 6", "click Mark", "click BackOut");
        Assert.Equal("4", Num(Blanks[1]));
        Assert.Equal('4', Library[Blanks[1]]);
    }

    [Fact]
    public void PauseStopsTheTimerAndItsDialogContinuesReplaysOrGoesHome()
    {
        NewGame();
        Do("wait 2", "click PauseBtn", "wait 4");
        Assert.Equal("00 : 02", Text("Timer"));
        Do("click ContinueBtn", "wait 1");
        Assert.Equal("00 : 03", Text("Timer"));
        Assert.Null(Engine.Find("PauseDialog(Clone)"));
        Do(Tap(Blanks[0]), "num 1", "click PauseBtn", "click ReplayBtn");
        Assert.Equal(start, Library);
        Assert.Equal("", Num(Blanks[0]));
        KVStorage.SetInt("CurNormalLevelEasy", 3);
        Do("wait 70", "click PauseBtn", "click HomeBtn");
        Assert.Equal("MainScene", Engine.ActiveScene);
        var events = (Dictionary<GameEvent, System.Delegate>)typeof(EventDispatcher).GetField("_events", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.DoesNotContain(events.Values.Where(d => d != null).SelectMany(d => d.GetInvocationList()), d => d.Target is GameSceneUICtrl);
        Assert.Equal((70f, 1, 0), (KVStorage.GetFloat("LastLevelTimer"), KVStorage.GetInt("CurNormalLevelEasy"), KVStorage.GetInt("LastExitLevelType", -1)));
        Assert.Equal("== MainScene ==\n[ContinueBtn] 简单 - 01:10\n", Host.Screen());
    }

    [Fact]
    public void ContinueOpensTheSavedLevelWithItsTime()
    {
        NewGame();
        FillAllBut(0);
        Do("click NextLevelBtn", "wait 30", "click PauseBtn", "click HomeBtn", "click ContinueBtn");
        Assert.Equal("GameScene", Engine.ActiveScene);
        Assert.Equal(2, KVStorage.GetInt("CurNormalLevelEasy"));
        Game.Data.DataManager.Instance.LoadLevelData(Game.Data.LevelDegree.Easy);
        Assert.Equal(Game.Data.DataManager.Instance.GetLevelData(2).library, Library);
        Do("wait 1");
        Assert.Equal("00 : 31", Text("Timer"));
    }

    [Fact]
    public void ContinueKeepsTheSavedDifficulty()
    {
        KVStorage.SetBool("HasLastLevelRecord", true);
        KVStorage.SetInt("LastExitLevelType", 1);
        KVStorage.SetFloat("LastLevelTimer", 12);
        Host.Start();
        Do("click ContinueBtn", "wait 1");
        Assert.Equal(("中等", "00 : 13"), (Text("LevelDegree"), Text("Timer")));
    }

    [Fact]
    public void LeavingSavesTheTimer()
    {
        NewGame();
        Do("wait 4", "pause");
        Assert.Equal(4f, KVStorage.GetFloat("LastLevelTimer"));
        Do("resume", "wait 2");
        Assert.False(Host.Execute("quit"));
        Assert.Equal(6f, KVStorage.GetFloat("LastLevelTimer"));
    }
}
