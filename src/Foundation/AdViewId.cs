namespace Foundation
{
    /// <summary>
    /// 激励视频广告位，每个值一个广告
    /// </summary>
    public enum AdViewId
    {
        RewardVideo = 1
    }
}
