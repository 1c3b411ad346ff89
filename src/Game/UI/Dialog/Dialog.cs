using System;
using UnityEngine;

namespace Game.UI.Dialog
{
    /// <summary>
    /// 弹窗参数
    /// </summary>
    public class DialogContext
    {
    }

    /// <summary>
    /// DialogUtil sets the context, then calls Show. Close destroys the dialog, then runs the action.
    /// </summary>
    public class Dialog<T> : MonoBehaviour where T : DialogContext
    {
        [SerializeField] protected GameObject panel;
        protected internal T dialogContext;

        public virtual void Show()
        {
            panel.SetActive(true);
        }

        public void Close(Action onClosed)
        {
            Destroy(gameObject);
            if (onClosed != null)
            {
                onClosed();
            }
        }
    }
}
