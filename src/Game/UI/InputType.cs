namespace Game.UI
{
    /// <summary>
    /// 数字输入模式：填数或标记
    /// </summary>
    public enum InputType
    {
        Normal,
        Mark
    }
}
