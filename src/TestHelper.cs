/*
 * Reads A/B test settings through the platform API and keeps an ad-limit state in key-value
 * storage. Under ad-limit test type 2, viewed video ads are counted; once the count reaches the
 * platform's limit, an end timestamp is stored and IsVideoAdEnable returns false until server time
 * passes it. GetConfig parses the platform's test-config JSON per key, and the diff and
 * interstitial getters fall back to 0 when a key is missing. The last purchased SKU is also stored
 * for later lookup.
 */
using System;
using SimpleJSON;
using UnityEngine;
using Random = UnityEngine.Random;

public class TestHelper
{
    private static string[] coinSkus = {
        "coin_2", "coin_5", "coin_10", "coin_20", "coin_40", "special_offer", "special_offer_new"
    };

    private static string[] bundleSkus = {
        "beginner_bundle", "big_bundle", "super_bundle", "mega_bundle", "giant_bundle", "special_super_bundle"
    };

    public static JSONNode  GetConfig(string key)
    {
        var config = Reg.PlatformAPI.GetTestConfig();
        // An empty test config goes to GetDefaultConfig, which yields null for every key, so
        // callers must handle null.
        if (string.IsNullOrEmpty(config))
        {
            return GetDefaultConfig(key);
        }
        try
        {
            // A parse failure returns null instead of throwing.
            return JSON.Parse(config)[key];
        }
        catch
        {
            return null;
        }
    }
    

    public static string GetTestGroup()
    {
        return Reg.PlatformAPI.GetTestGroup();
    }
    
    private static string GetDefaultConfig(string key)
    {
        return null;
    }
    
    public static void OnUserGroupUpdate(string config)
    {
        
    }
    private const string KEY_AD_LIMIT_END_TIME = "almetime";
    private const string KEY_AD_COUNT_FOR_LIMIT = "almcnt";

    //当前是否属于广告开启时间
    public static bool IsVideoAdEnable()
    {
        if (Reg.PlatformAPI.GetAdLimitTestType() == 2 && IsInAdLimitEnableTime())
        {
            return false;
        }
        return true;
    }

    public static bool IsAdLimitMode()
    {
        return Reg.PlatformAPI.GetAdLimitTestType() == 2;
    }
    
    public static void RecordInfiniteHintEndTime()
    {
        // The end time is server time plus the limit duration, and the view count resets to 0 so a
        // new count starts after the window.
        KVStorage.SetInt(KEY_AD_LIMIT_END_TIME, MonoSingleton<SyncData>.Instance.GetServerTimestamp() + Reg.PlatformAPI.GetAdLimitTime());
        KVStorage.SetInt(KEY_AD_COUNT_FOR_LIMIT, 0);
        KVStorage.Flush();
    }

    public static int GetAdLimitEndTime()
    {
        return KVStorage.GetInt(KEY_AD_LIMIT_END_TIME, 0);
    }

    public static bool IsInAdLimitEnableTime()
    {
        var endTime = GetAdLimitEndTime();
        var duration = Reg.PlatformAPI.GetAdLimitTime();
        var currentTime = MonoSingleton<SyncData>.Instance.GetServerTimestamp();
        // The second check also rejects a stored end more than one duration ahead. For example,
        // with end 1000 and duration 300: at time 800 the 200 left is under 300 and the window
        // holds, but at 600 the 400 left is not, so ads stay enabled.
        return endTime > currentTime && (endTime - currentTime) < duration;
    }

    public static void RecordAdViewCountForLimit()
    {
        if (Reg.PlatformAPI.GetAdLimitTestType() == 2)
        {
            // Views during an active window are not counted.
            if (IsInAdLimitEnableTime())
                return;
            var count = KVStorage.GetInt(KEY_AD_COUNT_FOR_LIMIT, 0);
            count++;
            // With a limit of 3 and 2 stored, this view makes 3 and starts the window instead of
            // storing the count.
            if (count >= Reg.PlatformAPI.GetAdLimitCount())
            {
                RecordInfiniteHintEndTime();
            }
            else
            {                
                KVStorage.SetInt(KEY_AD_COUNT_FOR_LIMIT, count);
                KVStorage.Flush();
            }
        }
    }

    public static int GetIapGuideTestMode()
    {
        return Reg.PlatformAPI.GetIAPGuideTestType();
    }
    
    public static int GetPurchasedTestMode()
    {
        return Reg.PlatformAPI.GetPurchasedGuideTestType();
    }

    private const string KEY_LAST_PURCHASED_SKU = "last_purchased_sku";

    public static void RecordPurchasedAction(string sku)
    {
        KVStorage.SetString(KEY_LAST_PURCHASED_SKU, sku);
        KVStorage.Flush();
    }

    public static string GetLastPurchaseSku()
    {
        return KVStorage.GetString(KEY_LAST_PURCHASED_SKU, "");
    }

    public static int GetDiffMode() // 0, no diff 1,base diff 2,bundle diff
    {
        var config = GetConfig("diff_mode");
        // A missing key or empty value gives 0.
        if (string.IsNullOrEmpty(config))
        {
            return 0;
        }
        return config.AsInt;
    }
    
    public static int GetInterstitialAdConfig()
    {
        var config = GetConfig("inters_ad");
        if (string.IsNullOrEmpty(config))
        {
            return 0;
        }

        return config.AsInt;
    }
}
