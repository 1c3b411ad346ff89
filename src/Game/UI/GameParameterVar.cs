using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// 方格颜色
    /// </summary>
    public class GameParameterVar : Singleton<GameParameterVar>
    {
        public Color normalTextColor = new Color(0.2f, 0.4f, 0.8f);
        public Color errorTextColor = new Color(0.9f, 0.2f, 0.2f);
        public Color selectNormalColor = new Color(0.89f, 0.92f, 0.95f);
        public Color selectSelfColor = new Color(0.73f, 0.87f, 0.98f);
        public Color selectSameColor = new Color(0.76f, 0.84f, 0.92f);
        public Color selectErrorColor = new Color(0.97f, 0.81f, 0.81f);
    }
}
