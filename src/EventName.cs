/// <summary>
/// Holds the string names used for dispatcher events. Video ad event names are built per ad view by
/// appending the view id to a prefix. For example, VideoRewardedEventName(3) gives
/// "VIDEO_REWARDED_3", so a listener must use the same id to match the sender.
/// </summary>
public class EventName
{
	public const string START_UP_READY = "startupReady";

	public const string VIDEO_LOADED_PREFIX = "VIDEO_LOADED_";

	public const string VIDEO_REWARDED_PREFIX = "VIDEO_REWARDED_";

	public const string VIDEO_CLOSED_PREFIX = "VIDEO_CLOSED_";

	public const string VIDEO_CLICKED_PREFIX = "VIDEO_CLICKED_";

	public const string EVENT_VIDEO_UPLOADED = "video_uploaded";

	public const string PAYMENT_SUCCEED = "paymentSucceed";

	public const string PAYMENT_FAILED = "paymentFailed";

	public const string PAYMENT_RETRY = "paymentRetry";

	public static string VideoLoadedEventName(int adViewId)
	{
		return VIDEO_LOADED_PREFIX + adViewId;
	}

	public static string VideoRewardedEventName(int adViewId)
	{
		return VIDEO_REWARDED_PREFIX + adViewId;
	}

	public static string VideoClosedEventName(int adViewId)
	{
		return VIDEO_CLOSED_PREFIX + adViewId;
	}

	public static string VideoClickedEventName(int adViewId)
	{
		return VIDEO_CLICKED_PREFIX + adViewId;
	}
}
