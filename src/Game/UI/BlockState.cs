namespace Game.UI
{
    public enum BlockState
    {
        Normal,
        SelectedEmpty,
        SelectedSelf,
        SelectedSame,
        Error
    }
}
