using Game.UI.Dialog;
using UnityEngine;

namespace Util
{
    public static class DialogUtil
    {
        /// <summary>
        /// 打开Prefabs/Dialog下的弹窗
        /// </summary>
        public static void ShowDialogWithContext<T>(string dialogName, T context) where T : DialogContext
        {
            var dialogObj = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Dialog/" + dialogName), null);
            var dialog = dialogObj.GetComponent<Dialog<T>>();
            dialog.dialogContext = context;
            dialog.Show();
        }
    }
}
