/*
 * Keeps in KVStorage the purchase state that steers in-app purchase prompts, mirrored in static
 * properties. The static constructor loads the cached flags and the video-ad count when the class
 * is first used. Each Get method re-reads storage and refreshes its property, and each Set or
 * Record method writes, calls Flush and then updates the property. The purchased, prop-consumed
 * and guide-triggered flags only move from false to true. The guide's show window is two days,
 * measured against the server time from SyncData.
 */
using System.Collections.Generic;
using LitJson;
using RedefineDef;
using UnityEngine;

public static class IapStrategy
{
    public const string KEY_IS_PURCHASED = "is_purchased";
    public const string KEY_IS_PROP_CONSUMED = "is_prop_cosm";
    public const string KEY_IAP_GUIDE_ENABLE_SHOW = "iap_guide_enable_show";
    
    public static bool IsPurchased { get; private set; }

    public static bool IsPropConsumed { get; private set; }

    public static bool IAPGuideEnableShow { get; private set; }

    public static bool IsIAPGuideTriggered { get; private set; }

    public static int VideoAdWatchCount { get; private set; }

    public const string KEY_IS_IAP_GUIDE_TRIGGER = "is_iap_guide_trigger";
    public const string KEY_VIDEO_AD_WATCH_COUNT = "video_ad_watch_cnt";
    public const string KEY_IAP_GUIDE_END_TIME = "iap_guide_end_time";

	public const string KEY_IAP_GUIDE_SOURCE = "iap_guide_source";

    /// <summary>
    /// 172800 seconds, which is two days, added to the server timestamp when the guide's end time
    /// is recorded.
    /// </summary>
    public const int IAP_GUIDE_VALID_TIME = 2 * 24 * 3600;

    public const string ZERO_TIME = "00:00:00";

    public const int TARGET_LEVEL = 50;
    
    public const int TARGET_AD_COUNT = 10;

    public const int TARGET_ERROR_TIMES = 20;

    public const int TARGET_COIN = 200;

    public const string KEY_PROP_FREE_EXPIRE_LEVEL = "pfrepl";

    public const string KEY_IS_NEW_USER_DISCOUNT_PURCHASED = "nudpched";

    public const string KEY_IS_NEW_USER_LEVEL_ORDER_GUIDE_SHOW = "nulogs";

    /// <summary>
    /// Runs once, before the first member access, so the properties hold stored values even if Init
    /// is never called; values written to storage afterward show up in a property only after its
    /// Get method runs.
    /// </summary>
    static IapStrategy()
    {
        IsPurchased = KVStorage.GetBool(KEY_IS_PURCHASED, false);
        IsPropConsumed = KVStorage.GetBool(KEY_IS_PROP_CONSUMED, false);
        IAPGuideEnableShow = KVStorage.GetBool(KEY_IAP_GUIDE_ENABLE_SHOW, false);
        IsIAPGuideTriggered = KVStorage.GetBool(KEY_IS_IAP_GUIDE_TRIGGER, false);

        VideoAdWatchCount = KVStorage.GetInt(KEY_VIDEO_AD_WATCH_COUNT);
    }

    /// <summary>
    /// Calling this empty method forces the static constructor to run, which preloads the cached
    /// values.
    /// </summary>
    public static void Init()
    {
        
    }
    
    public static bool GetIsPurchased()
    {
        IsPurchased = KVStorage.GetBool(KEY_IS_PURCHASED, false);

        return IsPurchased;
    }

    public static void SetPurchased()
    {
        // Re-reading storage first turns the call into a no-op when a purchase is already stored,
        // so no redundant write or Flush happens.
        if (GetIsPurchased())
        {
            return;
        }
        KVStorage.SetBool(KEY_IS_PURCHASED, true);
        KVStorage.Flush();

        IsPurchased = true;
    }

    public static bool GetIsPropConsumed()
    {
        IsPropConsumed = KVStorage.GetBool(KEY_IS_PROP_CONSUMED, false);

        return IsPropConsumed;
    }

    public static void SetPropConsumed()
    {
        if (GetIsPropConsumed())
        {
            return;
        }
        KVStorage.SetBool(KEY_IS_PROP_CONSUMED, true);
        KVStorage.Flush();

        IsPropConsumed = true;
    }

    public static bool GetIsIAPGuideTriggered()
    {
        IsIAPGuideTriggered = KVStorage.GetBool(KEY_IS_IAP_GUIDE_TRIGGER, false);

        return IsIAPGuideTriggered;
    }

    public static void SetIAPGuideTriggered()
    {

        // The guide is never marked as triggered for a user who has already purchased.
        if (GetIsIAPGuideTriggered() || GetIsPurchased())
        {
            return; 
        }

        KVStorage.SetBool(KEY_IS_IAP_GUIDE_TRIGGER, true);
        KVStorage.Flush();

        IsIAPGuideTriggered = true;
    }

    public static void AddVideoAdWatchCnt()
    {
        // Re-reads the stored count before adding one, so a stored count of 3 becomes 4 even if
        // the cached property was stale.
        VideoAdWatchCount = GetVideoAdWatchCnt() + 1;
        KVStorage.SetInt(KEY_VIDEO_AD_WATCH_COUNT, VideoAdWatchCount);
        KVStorage.Flush();
    }

    public static int GetVideoAdWatchCnt()
    {
        VideoAdWatchCount = KVStorage.GetInt(KEY_VIDEO_AD_WATCH_COUNT);

        return VideoAdWatchCount;
    }

    public static void RecordPlayErrorCount(int level)
    {
    }

    public static void ShowIAPGuide()
    {
    }
	
	public static void SetIapGuideSource(string source)
	{
		KVStorage.SetString(KEY_IAP_GUIDE_SOURCE, source);
		KVStorage.Flush();
	}

	public static string GetIapGuideSource()
	{
		return KVStorage.GetString(KEY_IAP_GUIDE_SOURCE);
	}
    

    public static void SetIAPGuideEnableShow(bool isEnableShow)
    {
        // Enabling is refused once the guide has triggered or a purchase exists, while disabling
        // is always written. Example: calling SetIAPGuideEnableShow(true) after SetPurchased
        // leaves the flag unchanged.
        if (isEnableShow && (GetIsIAPGuideTriggered() || GetIsPurchased()))
        {
            return;
        }

        KVStorage.SetBool(KEY_IAP_GUIDE_ENABLE_SHOW, isEnableShow);
        KVStorage.Flush();

        IAPGuideEnableShow = isEnableShow;
    }

    public static bool ShouldIAPGuideShow()
    {
        return false;
    }

    public static void RecordIAPGuideEndTime()
    {
        KVStorage.SetInt(KEY_IAP_GUIDE_END_TIME, MonoSingleton<SyncData>.Instance.GetServerTimestamp() + IAP_GUIDE_VALID_TIME);
        KVStorage.Flush();
    }

    public static int GetIAPGuideEndTime()
    {
        return KVStorage.GetInt(KEY_IAP_GUIDE_END_TIME);
    }

    public static string GetIAPGuideTimeLeft()
    {
        int timeStamp = IapStrategy.GetIAPGuideEndTime();
        int serverStamp = MonoSingleton<SyncData>.Instance.GetServerTimestamp();

        // Returns "00:00:00" once the server time has passed the end time; at exactly the end
        // time, the else branch also produces "00:00:00".
        if (serverStamp > timeStamp)
        {
            return ZERO_TIME;
        }
        else
        {
            int leftTime = timeStamp - serverStamp;
            // Integer division already floors each part: 3725 seconds left gives 1 hour, 2 minutes
            // and 5 seconds, shown as "01:02:05". Hours are not capped at 24, so a fresh two-day
            // window shows "48:00:00".
            int hour = Mathf.FloorToInt(leftTime / 3600);
            int minute = Mathf.FloorToInt((leftTime - hour * 60 * 60) / 60);
            int second = Mathf.FloorToInt(leftTime - hour * 60 * 60 - minute * 60);
            return string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
        }
    }

    public static bool IsInIAPGuideShowTime()
    {
        int timeStamp = IapStrategy.GetIAPGuideEndTime();
        int serverStamp = MonoSingleton<SyncData>.Instance.GetServerTimestamp();

        // The comparison is strict, so the window closes in the second the end time is reached.
        return timeStamp > serverStamp;
    }

    public static void RecordPropFreeExpireLevel(int levels)
    {
        int level = KVStorage.GetInt(KEY_PROP_FREE_EXPIRE_LEVEL, 0);

        KVStorage.SetInt(KEY_PROP_FREE_EXPIRE_LEVEL, level);
        KVStorage.Flush();
    }

    public static int GetPropFreeExpireLevel()
    {
        return KVStorage.GetInt(KEY_PROP_FREE_EXPIRE_LEVEL, 0);
    }

    public static bool IsPropFree()
    {
        return false;
    }

    public static void RecordNewUserLevelDiscountPurchased()
    {
        KVStorage.SetBool(KEY_IS_NEW_USER_DISCOUNT_PURCHASED, true);
        KVStorage.Flush();
    }

    public static bool IsNewUserLevelDiscountPurchased()
    {
        return KVStorage.GetBool(KEY_IS_NEW_USER_DISCOUNT_PURCHASED, false);
    }

    public static List<PayableUnit> GetShopLevelOrderList()
    {
        return new List<PayableUnit>();
    }

    public static bool ShouldShowLevelOrderGuide(int level)
    {
        // Returns true only at level 20, the value of TARGET_ERROR_TIMES, while the guide-shown
        // flag is unset. IsPropFree returns false, so that condition never blocks.
        if (level == TARGET_ERROR_TIMES 
            && !IsNewUserLevelOrderGuideShow()
            && !IsPropFree())
        {
            return true;
        }

        return false;
    }

    public static bool IsNewUserLevelOrderGuideShow()
    {
        return KVStorage.GetBool(KEY_IS_NEW_USER_LEVEL_ORDER_GUIDE_SHOW, false);
    }

    public static void RecordNewUserLevelOrderGuideShow()
    {
        KVStorage.SetBool(KEY_IS_NEW_USER_LEVEL_ORDER_GUIDE_SHOW, true);
        KVStorage.Flush();
    }
}
