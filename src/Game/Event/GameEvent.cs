namespace Game.Event
{
    public enum GameEvent
    {
        OnNumBtnClick,
        OnBlockBtnClick,
        OnGamePause,
        OnDataComplete,
        OnClearAllBtnClick,
        OnNumAddCompleted,
        OnNumReplaceCompleted
    }
}
