/*
 * Digit key for the input panel: SetNumText stores the digit and displays it, and each click
 * broadcasts OnNumBtnClick with that digit through EventDispatcher. The click listener is added in
 * Awake and removed in OnDestroy.
 */
using Game.Event;
using Game.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class NumBtn : MonoBehaviour
    {
        [SerializeField] private Text _text;
        private Button _btn;
        private int _myNum;
        private void Awake()
        {
            _btn = GetComponent<Button>();
            RegEvt();
        }

        private void RegEvt()
        {
            _btn.onClick.AddListener(OnBtnClick);
        }

        public void SetNumText(int num)
        {
            _myNum = num;
            _text.text = num.ToString();
        }

        private void OnBtnClick()
        {
            Debug.Log(1231);
            EventDispatcher.TriggerEvent(GameEvent.OnNumBtnClick,_myNum);
        }

        private void OnDestroy()
        {
            _btn.onClick.RemoveListener(OnBtnClick);
        }
    }
}
