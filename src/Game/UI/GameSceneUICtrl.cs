/*
 * Drives the game-scene interface. It finds its widgets by path in Awake, builds the number
 * buttons and difficulty label, shows the timer and error count it is given, and forwards the prop
 * buttons (clear all, erase, undo, mark, hint, pause) to the selected Cell or to EventDispatcher.
 * It tracks the selected cell from OnBlockBtnClick and keeps cellOfNumDic, a per-digit list of
 * cells fed by OnNumAddCompleted and OnNumReplaceCompleted. That list is used to flag a newly
 * placed digit that clashes with another cell in its row, column or box. The input mode toggles
 * between normal entry and pencil marks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Game.Core;
using Game.Data;
using Game.Event;
using Game.UI.Dialog;
using Util;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Game.UI
{
    public class GameSceneUICtrl : MonoBehaviour
    {
        private RectTransform _gridBoard;
        private RectTransform _inputPanel;
        private GameObject _blockPre;
        private GameObject _numBtnPre;
        private Button _clearAllBtn;
        private Button _backOutBtn;
        private Button _erasureBtn;
        private Button _markBtn;
        private Button _hintBtn;
        private Button _pauseBtn;
        private Text _errorCountText;
        private Text _degreeText;
        private Text _timerText;
        /// <summary>
        /// Last cell announced by OnBlockBtnClick; it is null until the first selection, which is
        /// why the prop handlers check it.
        /// </summary>
        private Cell _targetBtn;
        /// <summary>
        /// Toggled by Mark and read by SetTargetText to decide between writing and marking.
        /// </summary>
        private InputType _inputType;
        /// <summary>
        /// Keyed by digit, with -1 collecting cleared cells because SetNumText announces -1 as
        /// well; on each change a cell is removed from its old digit's list and added to the new
        /// one.
        /// </summary>
        private Dictionary<int, List<Cell>> cellOfNumDic = new Dictionary<int, List<Cell>>();
        /// <summary>
        /// 游戏结束时停止计时
        /// </summary>
        private  bool _isPause;

        private int _min;
        private int _sec;
        // 当前关卡进度
        private int _curLevel;
        private void Awake()
        {
            _blockPre = Resources.Load<GameObject>("Prefabs/UI/Block");
            _numBtnPre = Resources.Load<GameObject>("Prefabs/UI/NumBtn");
            _gridBoard = transform.Find("Mid/GridBoard") as RectTransform;
            _inputPanel = transform.Find("Bottom/InputPanel") as RectTransform;
            _degreeText = transform.Find("Mid/Info/LevelDegree").GetComponent<Text>();
            _errorCountText = transform.Find("Mid/Info/ErrorCount").GetComponent<Text>();
            _timerText = transform.Find("Mid/Info/Timer").GetComponent<Text>();
            _clearAllBtn = transform.Find("Bottom/Props/ClearAll").GetComponent<Button>();
            _backOutBtn = transform.Find("Bottom/Props/BackOut").GetComponent<Button>();
            _erasureBtn = transform.Find("Bottom/Props/Erasure").GetComponent<Button>();
            _markBtn = transform.Find("Bottom/Props/Mark").GetComponent<Button>();
            _hintBtn = transform.Find("Bottom/Props/Hint").GetComponent<Button>();
            _pauseBtn = transform.Find("Top/PauseBtn").GetComponent<Button>();
            // Button and dispatcher listeners are added here and removed in OnDestroy.
            RegEvt();
        }

        private void Start()
        {
            
        }

        /// <summary>
        /// 监听事件
        /// </summary>
        private void RegEvt()
        {
            _clearAllBtn.onClick.AddListener(ClearAll);
            _backOutBtn.onClick.AddListener(BackOut);
            _erasureBtn.onClick.AddListener(ErasureBlock);
            _markBtn.onClick.AddListener(Mark);
            _hintBtn.onClick.AddListener(Hint);
            _pauseBtn.onClick.AddListener(OnPauseClick);
            EventDispatcher.AddEventListener<Cell>(GameEvent.OnBlockBtnClick,OnBlockBtnClick);
            EventDispatcher.AddEventListener<int,Cell>(GameEvent.OnNumAddCompleted,RegCellOfNum);        
            EventDispatcher.AddEventListener<int,Cell>(GameEvent.OnNumReplaceCompleted,UnRegCellOfNum);        
        }

        private void OnBlockBtnClick(Cell obj)
        {
            _targetBtn = obj;
        }

        private void UnRegEvt()
        {
            _clearAllBtn.onClick.RemoveListener(ClearAll);
            _backOutBtn.onClick.RemoveListener(BackOut);
            _erasureBtn.onClick.RemoveListener(ErasureBlock);
            _markBtn.onClick.RemoveListener(Mark);
            _hintBtn.onClick.RemoveListener(Hint);
            _pauseBtn.onClick.RemoveListener(OnPauseClick);
            EventDispatcher.RemoveEventListener<Cell>(GameEvent.OnBlockBtnClick,OnBlockBtnClick);
            EventDispatcher.RemoveEventListener<int,Cell>(GameEvent.OnNumAddCompleted,RegCellOfNum);
            EventDispatcher.RemoveEventListener<int,Cell>(GameEvent.OnNumReplaceCompleted,UnRegCellOfNum);
        }
        /// <summary>
        /// 创建方格
        /// </summary>
        public void CreateGameBoardGrid(string[] nums)
        {
            // Instantiates 81 blocks under GridBoard in row-major order, matching the row * 9 +
            // col indexing used for the puzzle and answer arrays.
            var cur = 0;
            for (var r = 0; r < 9; r++)
            {
                for (var c = 0; c < 9; c++)
                {
                    var block = Instantiate(_blockPre,_gridBoard);
                    var cellCtrl = block.GetComponent<Cell>();
                    cellCtrl.InitBlock(r, c, cur, true);
                    cur += 1;
                }
            }
        }

        private void CreateInputBtn(int count)
        {
            for(var i = 0;i < count;i++)
            {
                var btn = Instantiate(_numBtnPre,_inputPanel);
                var btnCtrl = btn.GetComponent<NumBtn>();
                // Button i shows digit i+1, so the default count of 9 gives digits 1 to 9.
                btnCtrl.SetNumText(i+1);
            }
        }
        
        /// <summary>
        /// 外部调用，设置信息到指定参数
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="num"></param>
        /// <param name="isMark"></param>
        public void SetTargetText(Cell btn,int num,out bool isMark)
        {
            // 根据数字输入模式来对操作文本
            switch (_inputType)
            {
                case InputType.Normal:
                    isMark = false;
                    btn.SetNumText(num);
                    break;
                case InputType.Mark when num > 0:
                    isMark = true;
                    btn.Mark(num);
                    break;
                case InputType.Mark:
                    // 擦除不是标记，照常清除数字
                    isMark = false;
                    btn.SetNumText(num);
                    break;
                default:
                    isMark = false;
                    break;
            }
        }

        /// <summary>
        /// 通知游戏开始
        /// </summary>
        /// <param name="lib"></param>
        public void BroadcastData(char[] lib)
        {
            // Every Cell's InitData receives this, and fixed digits announce themselves through
            // OnNumAddCompleted, filling cellOfNumDic.
            EventDispatcher.TriggerEvent(GameEvent.OnDataComplete,lib);
        }

        /// <summary>
        /// 创建输入按钮和设置文本
        /// </summary>
        /// <param name="levelDegree"></param>
        /// <param name="count"></param>
        public void InitSceneUi(LevelDegree levelDegree, int curLevel, int count = 9)
        {
            CreateInputBtn(count);
            _curLevel = curLevel;
            // Only Experd shows the error counter and resets it to 0; other degrees leave its
            // visibility as it was.
            switch (levelDegree)
            {
                case LevelDegree.Easy:
                    _degreeText.text = "简单";
                    break;
                case LevelDegree.Medium:
                    _degreeText.text = "中等";
                    break;
                case LevelDegree.Hard:
                    _degreeText.text = "困难";
                    break;
                case LevelDegree.Experd:
                    _degreeText.text = "每日挑战";
                    _errorCountText.gameObject.SetActive(true);
                    UpdateErrorCount(0);
                    break;
            }
        }
        
        public void UpdateErrorCount(int count = 0)
        {
            // Negative counts leave the previous text in place.
            if (count<0)
            {
                return;
            }
            // 显示错误次数
            _errorCountText.text = String.Format("错误: {0} / {1}",count,3);
        }

        public void UpdateGameTimer(string timerText)
        {
            _timerText.text = timerText;
        }
        
        /// <summary>
        /// 注册方格事件到游戏数字字典
        /// </summary>
        /// <param name="num"></param>
        /// <param name="cell"></param>
        private void RegCellOfNum(int num,Cell cell)
        {
            // The cell is added under num unless it is already listed, in which case only a log
            // line is written. Then only this cell's error flag is recomputed, by scanning the
            // same-digit list for another cell sharing its row, column or box. Example: (1,1) and
            // (1,6) both get 4; when (1,6) registers, (1,1) is already listed and shares row 1, so
            // (1,6) is flagged.
            if (!cellOfNumDic.ContainsKey(num))
            {
                cellOfNumDic.Add(num,new List<Cell>());
                cellOfNumDic[num].Add(cell);
            }
            else if (!cellOfNumDic[num].Contains(cell))
            {
                cellOfNumDic[num].Add(cell);
            }
            else
            {
                Debug.Log("已存在当前cell，无需多次添加！");
            }
            //检查重复的数字
            cell.SetCellError(false);
            foreach (var t in cellOfNumDic[num])
            {
                if (t == cell)
                {
                    continue;
                }

                if (t.Row == cell.Row || t.Col == cell.Col || t.Location == cell.Location)
                {
                    cell.SetCellError(true);
                }
            }
        }

        private void UnRegCellOfNum(int num,Cell cell)
        {
            if (cellOfNumDic == null)
            {
                return;
            }
            // A digit with no list only logs, and a cell missing from an existing list is ignored.
            // Empty cells from InitData are never listed under -1, so their first entry takes the
            // logging path.
            if (cellOfNumDic.ContainsKey(num))
            {
                if (cellOfNumDic[num].Contains(cell))
                {
                    cellOfNumDic[num].Remove(cell);
                }
            }
            else
            {
                Debug.Log("不包含当前数字的cell列表");
            }
        }
        
        #region 全局入口

        private void ClearAll()
        {
            Debug.Log("[Prop] ClearAll");
            // Only cells that were empty at InitData listen for this event, so fixed digits are
            // untouched.
            EventDispatcher.TriggerEvent(GameEvent.OnClearAllBtnClick);
        }

        private void ErasureBlock()
        {
            Debug.Log("[Prop] erasure");
            // 需要空指针保护，在还未点击按钮时可能会发生空指针报错
            if (_targetBtn == null)
            {
                return;
            }
            _targetBtn.ErasureBlock();
        }

        private void BackOut()
        {
            Debug.Log("[Prop] back out");
            if (_targetBtn == null)
            {
                return;
            }
            _targetBtn.BackOut();
        }

        private void Mark()
        {
            Debug.Log("[Prop] mark");
            // Flips between Normal and Mark; SetInputType then fades the mark button to half
            // opacity for Mark or back to full for Normal over 0.5 s with DOTween.
            _inputType = _inputType == InputType.Normal?InputType.Mark:InputType.Normal;
            SetInputType(_inputType);
        }

        private void SetInputType(InputType type)
        {
            _inputType = type;
            switch (_inputType)
            {
                case InputType.Normal:
                    var image = _markBtn.GetComponent<Image>();
                    image.DOFade(1,0.5f);
                    break;
                case InputType.Mark:
                    image = _markBtn.GetComponent<Image>();
                    image.DOFade(0.5f,0.5f);
                    break;
            }
        }

        public void Hint()
        {
            Debug.Log("[Prop] hint");
            if (_targetBtn == null)
            {
                return;
            }
            // 获取GameCtrl中的答案库
            if (GameCtrl.Instance == null)
            {
                Debug.Log("GameCtrl is null");
                return;
            }
            // The answer uses the same row-major layout, e.g. row 1, col 2 reads index 11; that
            // character is parsed to an int.
            var hintText = int.Parse(GameCtrl.Instance.GetAnswer()[_targetBtn.Row *9 + _targetBtn.Col].ToString());
            _targetBtn.Hint(hintText);
        }

        private void OnPauseClick()
        {
            // Broadcasts OnGamePause true and opens PauseDialog with RecoverPause as its continue
            // callback, passing GameCtrl.Instance.GameTimer so the home button can save it.
            _isPause = true;
            EventDispatcher.TriggerEvent(GameEvent.OnGamePause,true);
            PauseDialog.ShowDialog(RecoverPause,_curLevel,GameCtrl.Instance.GameTimer);
        }

        /// <summary>
        /// Runs only when PauseDialog's continue button closes the dialog, undoing the pause flag
        /// and broadcast.
        /// </summary>
        private void RecoverPause()
        {
            _isPause = false;
            EventDispatcher.TriggerEvent(GameEvent.OnGamePause,false);
        }

        #endregion
        
        private void OnDestroy()
        {
            UnRegEvt();
        }
        
    }
}
