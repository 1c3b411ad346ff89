/*
 * One sudoku square that shows either a fixed digit or a player entry, plus small pencil-mark
 * digits, and reacts to global EventDispatcher events. When OnDataComplete delivers the puzzle
 * characters, the cell reads its own character at row * 9 + col, locks fixed digits and announces
 * them through OnNumAddCompleted. Player edits go through SetNumText, which announces
 * OnNumReplaceCompleted for the old value before OnNumAddCompleted for the new one, so a listener
 * can move the cell between per-number lists. It then raises OnBlockBtnClick so every cell
 * recolours itself against this one. Erase, undo, mark and hint all reuse SetNumText or ClearMark.
 */
using System;
using System.Collections.Generic;
using Game.Core;
using Game.Event;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Util;

namespace Game.UI
{
    public class Cell : MonoBehaviour,IPointerDownHandler
    {
        [SerializeField] private int _row;
        [SerializeField] private int _col;
        /// <summary>
        /// 宫
        /// </summary>
        [SerializeField] private int _location;
        /// <summary>
        /// False for fixed digits; SetNumText, Mark, ErasureBlock and SetNumTextColor then do
        /// nothing.
        /// </summary>
        private bool _canInput = true;
        /// <summary>
        /// Set through SetCellError and read by OnNumCompleted to choose between the error and
        /// normal text colours.
        /// </summary>
        private bool _isTextError =false;
        /// <summary>
        /// 记录之前的数字提供数字回退
        /// </summary>
        private int _previousNum;
        /// <summary>
        /// Pencil marks keyed by digit; each value is the Text instantiated under the MarkGrid
        /// child for that digit.
        /// </summary>
        private Dictionary<int,Text> _markDic;
        private Text _numText;
        private Image _image;
        private RectTransform _markTextGroup;
        private GameObject _markTextPre;
        public int Row => _row;
        public int Col => _col;
        public int Location => _location;
        /// <summary>
        /// Current digit, with -1 meaning empty; although private, other Cell instances read it in
        /// Evt_BlockPointerDown.
        /// </summary>
        private int MyNum { get; set; }
        public bool CanInput => _canInput;
        
        private void Awake()
        {
            _numText = transform.Find("Text").GetComponent<Text>();
            _image = GetComponent<Image>();
            _markTextGroup = transform.Find("MarkGrid") as RectTransform;
            _markTextPre = Resources.Load<GameObject>("Prefabs/UI/MarkText");
            _markDic = new Dictionary<int, Text>();
            MyNum = -1;
            _previousNum = -1;
            // Listeners are added here and removed in OnDestroy, so a destroyed cell no longer
            // receives broadcasts.
            RegEvt();
        }

        /// <summary>
        /// 监听事件
        /// </summary>
        private void RegEvt()
        {
            EventDispatcher.AddEventListener<Cell>(GameEvent.OnBlockBtnClick,Evt_BlockPointerDown);
            EventDispatcher.AddEventListener<char[]>(GameEvent.OnDataComplete,InitData);
        }

        private void OnDestroy()
        {
            EventDispatcher.RemoveEventListener<Cell>(GameEvent.OnBlockBtnClick,Evt_BlockPointerDown);
            EventDispatcher.RemoveEventListener<char[]>(GameEvent.OnDataComplete,InitData);
            // 方格之后可能变为预设，清除事件不论能否输入都移除
            EventDispatcher.RemoveEventListener(GameEvent.OnClearAllBtnClick,ErasureBlock);
        }
        /// <summary>
        /// 初始化Cell数据
        /// </summary>
        /// <param name="lib"></param>
        private void InitData(char[] lib)
        {
            // Row-major index into the puzzle characters, e.g. row 2, col 4 reads lib[22].
            var loc = _col + _row * 9;
            // '0' marks an empty square; any other character is treated as a fixed digit and
            // parsed, and int.Parse throws on a non-digit.
            if (lib[loc].Equals('0'))
            {
                _numText.text = "";
                _canInput = true;
                MyNum = -1;
            }
            else
            {
                _numText.text = lib[loc].ToString();
                _canInput = false;
                MyNum = int.Parse(lib[loc].ToString());
                //广播一个数字注册
                EventDispatcher.TriggerEvent(GameEvent.OnNumAddCompleted,MyNum,this);
            }
            
            // 如果是空的模块加上清除事件
            if (_canInput)
            {
                EventDispatcher.AddEventListener(GameEvent.OnClearAllBtnClick,ErasureBlock);
            }
        }

        public void InitBlock(int r, int c, int loc, bool canInput = true)
        {
            _canInput = canInput;
        }
        /// <summary>
        /// 设置是否存在错误的数字文本
        /// </summary>
        /// <param name="match"></param>
        public void SetCellError(bool match)
        {
            _isTextError = match;
        }
        /// <summary>
        /// 设置输入的数字
        /// </summary>
        /// <param name="num"></param>
        public void SetNumText(int num)
        {
            if (!_canInput)
            {
                Debug.Log("预添加数字不能改变");
                return;
            }
            //重复点击无效
            if (MyNum == num)
            {
                return;
            }
            //改变值之前广播挥手当前的block
            EventDispatcher.TriggerEvent(GameEvent.OnNumReplaceCompleted,MyNum,this);
            // 改变数值之前清除标记
            ClearMark();
            // Keeps the value before this change, so BackOut restores one step: with 3 then 5
            // entered, BackOut sets 3 and stores 5, and a second BackOut sets 5 again.
            _previousNum = MyNum;
            MyNum = num;
            // Both -1 (erase) and 0 display as blank.
            _numText.text = num > 0 ? num.ToString() : "";
            // This fires with -1 on erase too, so the listener in GameSceneUICtrl keeps the
            // cleared cells in a list under key -1.
            EventDispatcher.TriggerEvent(GameEvent.OnNumAddCompleted,num,this);
            //成功修改数值以后再设置输入框颜色
            EventDispatcher.TriggerEvent(GameEvent.OnBlockBtnClick,this);
            // Uses whatever SetCellError last stored; the OnNumAddCompleted handler in
            // GameSceneUICtrl sets it while handling the add event raised above.
            OnNumCompleted();
        }

        private void OnNumCompleted()
        {
            SetNumTextColor(_isTextError ? GameParameterVar.Instance.errorTextColor : GameParameterVar.Instance.normalTextColor);
        }

        /// <summary>
        /// Every cell handles each selection broadcast: it resets to white, then picks one
        /// highlight in priority order (itself, same digit, shared row/column/box). The second
        /// block then overrides with Error when a non-empty cell in the same row, column or box
        /// holds the selected digit. Example: selected (0,0) and cell (0,7) both hold 5, so (0,7)
        /// first gets SelectedSame, then Error.
        /// </summary>
        private void Evt_BlockPointerDown(Cell targetBtn)
        {
            ChangeBlockState(BlockState.Normal);
            // 点击的自身
            if (targetBtn == this)
            {
                ChangeBlockState(BlockState.SelectedSelf);
            }
            // 当前数值和选择对象的数值相同时
            else if(MyNum != -1 && MyNum == targetBtn.MyNum)
            {
                ChangeBlockState(BlockState.SelectedSame);
            }
            //按钮不为空，但行列宫相同时聚焦
            else if (_row == targetBtn.Row || _col == targetBtn.Col || _location == targetBtn.Location)
            {
                ChangeBlockState(BlockState.SelectedEmpty);
            }
            if (_row == targetBtn.Row || _col == targetBtn.Col || _location == targetBtn.Location)
            {
                if (MyNum != -1 && MyNum == targetBtn.MyNum)
                {
                    // Only the selected cell itself matches on all three, so it keeps its
                    // SelectedSelf colour.
                    if (_row == targetBtn.Row && _col == targetBtn.Col && _location == targetBtn.Location)
                    {
                        return;
                    }
                    ChangeBlockState(BlockState.Error);
                }
            }
        }
        /// <summary>
        /// 设置输入文本的字体颜色
        /// </summary>
        /// <param name="color"></param>
        public void SetNumTextColor(Color color)
        {
            // Fixed digits keep their colour whatever is passed.
            if (!_canInput)
            {
                return;
            }
            _numText.color = color;
        }

        public void BindSameBlock()
        {
            
        }

        /// <summary>
        /// Normal is plain white; every other state takes its colour from
        /// GameParameterVar.Instance.
        /// </summary>
        private void ChangeBlockState(BlockState state)
        {
            switch (state)
            {
                case BlockState.Normal:
                    _image.color = Color.white;
                    break;
                case BlockState.SelectedEmpty:
                    _image.color = GameParameterVar.Instance.selectNormalColor;
                    break;
                case BlockState.SelectedSelf:
                    _image.color = GameParameterVar.Instance.selectSelfColor;
                    break;
                case BlockState.SelectedSame:
                    _image.color = GameParameterVar.Instance.selectSameColor;
                    break;
                case BlockState.Error:
                    _image.color = GameParameterVar.Instance.selectErrorColor;
                    break;
            }
        }

        #region 块内道具操作

        /// <summary>
        /// 清除按钮上的数字
        /// </summary>
        public void ErasureBlock()
        {
            // Marks are cleared even when no digit is set; only an actual digit leads to
            // SetNumText(-1) and the OnNumBtnClick broadcast with 0.
            if (!_canInput)
            {
                return;
            }
            //操作时清除标记
            ClearMark();
            if (MyNum == -1 || string.IsNullOrEmpty(_numText.text))
            {
                return;
            }
            SetNumText(-1);
            EventDispatcher.TriggerEvent(GameEvent.OnNumBtnClick,0);
        }

        /// <summary>
        /// 发起回退操作
        /// </summary>
        public void BackOut()
        {
            // Reapplies the stored value through SetNumText, so the same locks and events apply,
            // then asks GameCtrl.Instance to check that digit; a cell still at -1 with no earlier
            // edit stays unchanged.
            var previousNum = _previousNum;
            SetNumText(previousNum);
            GameCtrl.Instance.CheckCellNum(previousNum);
        }

        /// <summary>
        /// 标记数字
        /// </summary>
        /// <param name="numMark"></param>
        public void Mark(int numMark)
        {
            // 改变之前清除值，否则标记无意义
            if (MyNum > 0)
            {
                // ErasureBlock also clears existing marks, so a filled cell loses both its digit
                // and its marks before marking.
                ErasureBlock();
            }
            
            if (!_canInput)
            {
                Debug.Log("预添加数字不能标记");
                return;
            }

            if (_markDic.ContainsKey(numMark))
            {
                Debug.Log("当前目标已标记过该数字" + numMark);
                return;
            }

            // The mark goes under child numMark-1 of MarkGrid (digit 1 uses child 0); a digit
            // beyond the child count makes GetChild fail.
            var text = Instantiate(_markTextPre,_markTextGroup.GetChild(numMark-1)).GetComponent<Text>();
            text.text = numMark.ToString();
            _markDic.Add(numMark,text);
        }

        public void ClearMark()
        {
            if (_markDic.Count < 1)
            {
                return;
            }
            // Only destroys the objects while iterating; the dictionary is emptied after the loop,
            // not during it.
            foreach (var key in _markDic.Keys)
            {
                Destroy(_markDic[key].gameObject);
            }
            _markDic.Clear();
        }

        /// <summary>
        /// 提示该格的数值
        /// </summary>
        public void Hint(int num)
        {
            // Skips when the cell already holds the answer; otherwise it writes through
            // SetNumText, so a fixed cell ignores it, and then calls CheckCellNum.
            if (MyNum == num)
            {
                return;
            }
            SetNumText(num);
            GameCtrl.Instance.CheckCellNum(num);
        }

        #endregion

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press only broadcasts the selection; each cell's Evt_BlockPointerDown does the
            // highlighting.
            EventDispatcher.TriggerEvent(GameEvent.OnBlockBtnClick,this);
            Debug.Log("row: "+_row+" col: "+_col+" loc: "+_location+" num: "+MyNum);
        }
        
    }
}
