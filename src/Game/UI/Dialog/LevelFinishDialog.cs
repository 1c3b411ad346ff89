/*
 * End-of-level dialog, opened by name through DialogUtil with the difficulty and elapsed-time
 * strings carried in a LevelFinishContext. Show fills the two text fields from that context and
 * wires the panel's NextLevelBtn to load GameScene; the listener is removed in OnDestroy.
 */
using Game.Core;
using Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.Dialog
{
    public class LevelFinishContext : DialogContext
    {
        public string degree;
        public string useTime;
    }

    public class LevelFinishDialog : Dialog<LevelFinishContext>
    {
        [SerializeField] private Text useTimeText;
        [SerializeField] private Text levelDegreeText;
        
        private Button _nextLevelButton;

        public static void ShowDialog(string degree, string useTime)
        {
            DialogUtil.ShowDialogWithContext("LevelFinishDialog", new LevelFinishContext()
            {
                degree = degree,
                useTime = useTime,
            });
        }

        public override void Show()
        {
            base.Show();
            // RegEvt uses this button, so the lookup must come before it; it is repeated on every
            // Show.
            _nextLevelButton = panel.transform.Find("NextLevelBtn").GetComponent<Button>();
            useTimeText.text = dialogContext.useTime;
            // Prefixes the difficulty string with a fixed label.
            levelDegreeText.text = "难度："+ dialogContext.degree;
            RegEvt();
        }

        private void RegEvt()
        {
            _nextLevelButton.onClick.AddListener(OnNextBtnClick);
        }

        private void UnRegEvt()
        {
            _nextLevelButton.onClick.RemoveListener(OnNextBtnClick);
        }

        private void OnNextBtnClick()
        {
            Debug.Log("OnNextBtnClick");
            SceneChangeUtil.Instance.LoadScene("GameScene");
        }

        private void OnDestroy()
        {
            UnRegEvt();
        }
    }
}
