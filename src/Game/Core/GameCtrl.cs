/*
 * Runs one round of a 9-by-9 number grid puzzle. Start loads the chosen difficulty's level set
 * through DataManager, reads the saved level number and hands the puzzle grid to GameSceneUICtrl.
 * A cell click sets the target cell, and a number click writes into that cell through the UI.
 * Match then stores the digit and compares the whole grid with the answer; a full match runs
 * GameWin. GameWin advances and saves the level, stops the timer and shows the finish dialog. The
 * timer ticks in FixedUpdate while not paused and is saved when the app pauses or quits.
 */
using UnityEngine;
using Game.Data;
using Game.Event;
using Game.UI;
using Game.UI.Dialog;
using Util;

namespace Game.Core
{
	public class GameCtrl : MonoSingleton<GameCtrl> 
	{
		/// <summary>
		/// Fetched from the same GameObject in Awake; all grid and timer display goes through it.
		/// </summary>
		private GameSceneUICtrl _gameSceneUiCtrl;
		/// <summary>
		/// Stays null until the first cell click, and number input is ignored until then.
		/// </summary>
		private Cell _targetBlock;
		/// <summary>
		/// Current grid of 81 chars in row-major order; Match writes '0' into a cell that is
		/// cleared.
		/// </summary>
		private char[] _library;
		private char[] _answer;
		private LevelDegree _levelDegree;
		private int _curLevel;
		private int _errorCount;
		private int _maxErrorCount;
		private float _gameTimer;
		/// <summary>
		/// Minute and second parts of _gameTimer, refreshed by UpdateGameTimer and formatted again
		/// by GameWin.
		/// </summary>
		private int _min;
		private int _sec;
		/// <summary>
		/// Set by the OnGamePause event and by GameWin; while true, the timer does not advance.
		/// </summary>
		private bool _isPause;
		
		public float GameTimer => _gameTimer;

		protected override void Awake()
		{
			base.Awake();
			_gameSceneUiCtrl = gameObject.GetComponent<GameSceneUICtrl>();
			// Listeners added here are removed in OnDestroy, so each instance registers once per
			// lifetime.
			RegEvt();
		}

		void Start()
		{
			KVStorage.SetBool("HasLastLevelRecord", true);
			_levelDegree = GameDefine.curLevelDegree;
			if (GameDefine.gameEnterType == GameEnterType.Load)
			{
				// On the Load path, a saved 125.0 gives _min 2; _sec stays 0 until the first
				// UpdateGameTimer recomputes both.
				_gameTimer = KVStorage.GetFloat("LastLevelTimer");
				_min = (int)_gameTimer / 60;
				DataManager.Instance.LoadLevelData(_levelDegree);
			}
			else
			{
				DataManager.Instance.LoadLevelData(_levelDegree);
			}
			// Each difficulty has its own saved level number, and it defaults to 1 when nothing is
			// stored.
			_curLevel = KVStorage.GetInt(GetPrefsKey(), 1);
			LoadLevelData(_curLevel);
			_gameSceneUiCtrl.InitSceneUi(_levelDegree, _curLevel, 9);
			Debug.Log("<color=orange>[CurLevel] </color><color=red>" + _curLevel + "</color>");

		}

		private void RegEvt()
		{
			EventDispatcher.AddEventListener<int>(GameEvent.OnNumBtnClick, OnNumBtnClick);
			EventDispatcher.AddEventListener<Cell>(GameEvent.OnBlockBtnClick, OnBlockBtnClick);
			EventDispatcher.AddEventListener<bool>(GameEvent.OnGamePause, OnGamePause);
		}

		private void OnDestroy()
		{
			EventDispatcher.RemoveEventListener<int>(GameEvent.OnNumBtnClick, OnNumBtnClick);
			EventDispatcher.RemoveEventListener<Cell>(GameEvent.OnBlockBtnClick, OnBlockBtnClick);
			EventDispatcher.RemoveEventListener<bool>(GameEvent.OnGamePause, OnGamePause);
		}

		public char[] GetAnswer()
		{
			return _answer;
		}

		public int GetAnswerNum(int row, int col)
		{
			// Row-major index, so row 2, col 3 gives 21. The char converts to its code, so '5'
			// returns 53.
			return _answer[row * 9 + col];
		}

		public char[] GetLibrary()
		{
			return _library;
		}
		
	
		
		private void LoadLevelData(int level)
		{
			// Each line does a separate lookup; an unknown level gives a value whose strings are
			// unset.
			string library = DataManager.Instance.GetLevelData(level).library;
			string answer = DataManager.Instance.GetLevelData(level).answer;
			_library = library.ToCharArray();
			_answer = answer.ToCharArray();
			_gameSceneUiCtrl.BroadcastData(_library);
		}
		
		private void OnBlockBtnClick(Cell targetBtn)
		{
			_targetBlock = targetBtn;
		}

		private void OnNumBtnClick(int num)
		{
			if (_targetBlock == null || !_targetBlock.CanInput) return;
			// A 0 from the keypad becomes -1 before the UI sees it; Match stores any non-positive
			// value as '0'.
			if (num == 0)
			{
				num = -1;
			}
			bool skipCheck;
			// The UI writes the value and reports through skipCheck whether the completion check
			// should be skipped.
			_gameSceneUiCtrl.SetTargetText(_targetBlock, num, out skipCheck);
			if (!skipCheck)
			{
				CheckGameState(Match(num));
			}
		}
		
		/// <summary>
		/// 提示、回退已把数字写入方格，不经输入模式，只做完成检查
		/// </summary>
		public void CheckCellNum(int num)
		{
			// Uses the same guard as OnNumBtnClick, but num is not remapped, so 0 is stored
			// directly as '0'.
			if (_targetBlock == null || !_targetBlock.CanInput) return;
			CheckGameState(Match(num));
		}

		private bool Match(int num)
		{
			// For example, row 4, col 7 gives index 43.
			int index = _targetBlock.Row * 9 + _targetBlock.Col;
			// Only single digits work here, because char.Parse throws on a string such as "10".
			_library[index] = num > 0 ? char.Parse(num.ToString()) : '0';
			string str1 = new string(_library);
			string str2 = new string(_answer);
			// All 81 chars must be equal, so one wrong or empty cell keeps the result false.
			bool result = str1.Equals(str2);
			Debug.Log("match : " + result);
			return result;
		}

		private void CheckGameState(bool match)
		{
			if (match)
			{
				Debug.Log("成功");
				GameWin();
			}
			
		}

		private void GameWin()
		{
			// The next level is saved before the dialog opens, so the next Start loads it.
			_curLevel++;
			KVStorage.SetInt(GetPrefsKey(), _curLevel);
			// Pausing freezes the time shown in the dialog.
			OnGamePause(true);
			string degreeText = "";
			switch (_levelDegree)
			{
				case LevelDegree.Easy:
					degreeText = "简单";
					break;
				case LevelDegree.Medium:
					degreeText = "中等";
					break;
				case LevelDegree.Hard:
					degreeText = "困难";
					break;
				case LevelDegree.Experd:
					degreeText = "每日挑战";
					break;
			}
			// Pads to two digits: 5 becomes "05", while 12 stays "12".
			string strMin = _min < 10 ? "0" + _min : _min.ToString();
			string strSec = _sec < 10 ? "0" + _sec : _sec.ToString();
			LevelFinishDialog.ShowDialog(degreeText, strMin + " : " + strSec);

		}
		
		private void GameOver()
		{
	
		}
		
		private string GetPrefsKey()
		{
			string key = "";
			// A difficulty value with no case returns "" as the key.
			switch (_levelDegree)
			{
				case LevelDegree.Easy:
					key = "CurNormalLevelEasy";
					break;
				case LevelDegree.Medium:
					key = "CurNormalLevelMid";
					break;
				case LevelDegree.Hard:
					key = "CurNormalLevelHard";
					break;
				case LevelDegree.Experd:
					key = "CurNromalLevelExperd";
					break;
			}
			return key;
		}

		private void UpdateGameTimer()
		{
			if (_isPause) return;
			_gameTimer += Time.deltaTime;
			// For example, 125.4 seconds gives sec 5 and min 2, which shows as "02 : 05".
			_sec = (int) _gameTimer % 60;
			_min = (int) _gameTimer / 60;
			string strMin = _min < 10 ? "0" + _min : _min.ToString();
			string strSec = _sec < 10 ? "0" + _sec : _sec.ToString();
			_gameSceneUiCtrl.UpdateGameTimer(strMin + " : " + strSec);
		}

		private void OnGamePause(bool isPause)
		{
			_isPause = isPause;
		}

		private void OnGameExitOrPause()
		{
			// Start reads this value back when entering with Load; Flush then commits storage.
			KVStorage.SetFloat("LastLevelTimer", _gameTimer);
			KVStorage.Flush();
		}

		private void Update()
		{
			
			if (Input.GetKeyDown(KeyCode.F))
			{
				GameWin();
			}
		}

		private void FixedUpdate()
		{
			UpdateGameTimer();
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			// Saves only when the app goes to the background, not when it resumes.
			if(pauseStatus)
				OnGameExitOrPause();
		}

		private void OnApplicationQuit()
		{
			OnGameExitOrPause();
		}
	}
}
