/*
 * Main-menu controller that shows either a continue button or a new-game button, depending on the
 * HasLastLevelRecord flag in KVStorage. For a saved game it labels the continue button with the
 * saved difficulty and the elapsed time as mm:ss. Each button disables itself, sets GameDefine
 * fields and loads GameScene asynchronously.
 */
using Game.Data;
using Game.Event;
using Game.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;
using Util;

namespace Game.UI
{
    public class MainSceneUiCtrl : MonoBehaviour
    {
        private Button _continueBtn;
        private Button _newGameBtn;
        private Text _continueInfoText;
        
        private void Awake()
        {
            InitUi();
            RegEvt();
        }

        private void Start()
        {
            
        }

        private void InitUi()
        {
            _continueBtn = transform.Find("Mid/BtnGroup/ContinueBtn").GetComponent<Button>();
            _newGameBtn = transform.Find("Mid/BtnGroup/NewGameBtn").GetComponent<Button>();
            _continueInfoText = transform.Find("Mid/BtnGroup/ContinueBtn/BtnInfoText").GetComponent<Text>();
            SetContinueInfo();
        }

        private void RegEvt()
        {
            _continueBtn.onClick.AddListener(OnContinueClick);
            _newGameBtn.onClick.AddListener(OnNewGameClick);
        }

        private void UnRegEvt()
        {
            _continueBtn.onClick.RemoveListener(OnContinueClick);
            _newGameBtn.onClick.RemoveListener(OnNewGameClick);
        }

        // 获取当前存档进度
        private void SetContinueInfo()
        {
            var hasRecord = KVStorage.GetBool("HasLastLevelRecord",false);

            // Exactly one of the two buttons is visible.
            _continueBtn.gameObject.SetActive(hasRecord); 
            _newGameBtn.gameObject.SetActive(!hasRecord);
            if (hasRecord)
            {
                var strLevelType = "无";
                // Experd and any unlisted value keep the fallback label.
                var lastLevelType = (LevelDegree) KVStorage.GetInt("LastExitLevelType");
                switch (lastLevelType)
                {
                    case LevelDegree.Easy:
                        strLevelType = "简单";
                        break;
                    case LevelDegree.Medium:
                        strLevelType = "中等";
                        break;
                    case LevelDegree.Hard:
                        strLevelType = "困难";
                        break;
                }
                //时间显示
                int sec = (int) KVStorage.GetFloat("LastLevelTimer");
                var timerSec = sec % 60;
                var timerMin = sec / 60;
                var strTimerMin = timerMin < 10 ? "0" + timerMin : timerMin.ToString();
                var strTimerSec = timerSec < 10 ? "0" + timerSec : timerSec.ToString();
                _continueInfoText.text = strLevelType + " - " + strTimerMin +":" + strTimerSec;
            }
        }

        private void OnContinueClick()
        {
            // Disabling the button stops further clicks from starting another load while the scene
            // loads.
            _continueBtn.interactable = false;
            GameDefine.gameEnterType = GameEnterType.Load;
            // Resumes with the saved difficulty and the Load entry type, which PauseDialog's home
            // button saved.
            GameDefine.curLevelDegree = (LevelDegree)KVStorage.GetInt("LastExitLevelType",0);
            SceneChangeUtil.Instance.LoadSceneAsync("GameScene");
        }

        private void OnNewGameClick()
        {
            _newGameBtn.interactable = false;
            // A new game always starts at Easy and leaves gameEnterType as it was.
            GameDefine.curLevelDegree = LevelDegree.Easy;
            SceneChangeUtil.Instance.LoadSceneAsync("GameScene");
        }

        private void OnDestroy()
        {
            UnRegEvt();
        }
    }
}
