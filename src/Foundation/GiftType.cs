namespace Foundation
{
    public enum GiftType
    {
        Coin,
        SpinReward
    }
}
