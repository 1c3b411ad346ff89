/*
 * Pause dialog, opened by name through DialogUtil with a PauseContext holding a resume callback,
 * the current level and the elapsed game time. Show wires three buttons, and each closes the
 * dialog by handing Close an action. Continue runs the caller's callback, replay loads GameScene
 * asynchronously, and home saves progress to KVStorage before loading MainScene. Listeners are
 * removed in OnDestroy.
 */
using System;
using Game.Data;
using Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.Dialog
{
    public class PauseContext : DialogContext
    {
        public Action onContinue;
        public int curLevel;
        public float curGameTimer;
    }
    public class PauseDialog : Dialog<PauseContext>
    {
        [SerializeField] private Button continueBtn;
        [SerializeField] private Button homeBtn;
        [SerializeField] private Button replayBtn;
        
        public static void ShowDialog(Action onContinue,int curLevel,float curGameTimer)
        {
            DialogUtil.ShowDialogWithContext("PauseDialog", new PauseContext
            {
                onContinue = onContinue,
                curLevel = curLevel,
                curGameTimer = curGameTimer,
            });
        }

        public override void Show()
        {
            base.Show();
            RegEvt();
        }

        private void RegEvt()
        {
            continueBtn.onClick.AddListener(OnContinueClick);
            homeBtn.onClick.AddListener(OnHomeClick);
            replayBtn.onClick.AddListener(OnReplayClick);
        }

        private void UnRegEvt()
        {
            continueBtn.onClick.RemoveListener(OnContinueClick);
            homeBtn.onClick.RemoveListener(OnHomeClick);
            replayBtn.onClick.RemoveListener(OnReplayClick);
        }

        private void OnReplayClick()
        {
            // The scene load is passed to Close as its callback rather than run here.
            this.Close(()=>{ SceneChangeUtil.Instance.LoadSceneAsync("GameScene");});
        }

        private void OnContinueClick()
        {
            this.Close(dialogContext.onContinue);
        }

        private void OnHomeClick()
        {
            this.Close(()=>
            {
                // Saves the elapsed time, the level under a key chosen by difficulty, and the
                // difficulty as an int; MainSceneUiCtrl reads LastLevelTimer and LastExitLevelType
                // back to label its continue button.
                KVStorage.SetFloat("LastLevelTimer",dialogContext.curGameTimer);
                KVStorage.SetInt(GetPrefsKey(),dialogContext.curLevel);
                KVStorage.SetInt("LastExitLevelType",(int)GameDefine.curLevelDegree);
                SceneChangeUtil.Instance.LoadScene("MainScene");
            });
        }

        private void OnDestroy()
        {
            UnRegEvt();
        }

        /// <summary>
        /// Maps the current difficulty to its own level-progress key, so each difficulty keeps a
        /// separate saved level; an unlisted value returns the empty initial key.
        /// </summary>
        private string GetPrefsKey()
        {
            var prefsKey = "";
            switch (GameDefine.curLevelDegree)
            {
                case LevelDegree.Easy:
                    prefsKey = "CurNormalLevelEasy";
                    break;
                case LevelDegree.Medium:
                    prefsKey = "CurNormalLevelMid";
                    break;
                case LevelDegree.Hard:
                    prefsKey = "CurNormalLevelHard";
                    break;
                case LevelDegree.Experd:
                    prefsKey = "CurNromalLevelExperd";
                    break;
            }

            return prefsKey;
        }
    }
}
