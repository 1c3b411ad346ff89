/*
 * Turns game events into real-time analytics reports: each public Log method sends one fixed event
 * name through Reg.PlatformAPI.ReportRealTimeEvent, with its first argument as the second field
 * and a label built by a matching private helper as the third. GetAccountInfo builds the JSON body
 * that FirebaseAnalyticsUtil.recordUserBehavior sends.
 */
using Foundation;
using SimpleJSON;

public class AnalyticHelper
{
    public static string GetAccountInfo(string key = null, string value = null)
    {
        var jsonObj = new JSONObject();

        return jsonObj.ToString();
    }

    /// <summary>
    /// 游客账号登录分析
    /// </summary>
    /// <param name="status">success:成功；fail:失败；</param>
    public static void LogGuestLogin(string status)
    {
        // Guest login passes an empty label instead of a built one, so only the event name and
        // status reach the report.
        Reg.PlatformAPI.ReportRealTimeEvent("login_guest", status, "");
    }

    public static void LogChestStrategyTrigger(string source, float factor, int length)
    {
        // The factor and length reach the report only through the label helper, not as separate
        // fields.
        Reg.PlatformAPI.ReportRealTimeEvent("chest_strategy_trigger", source, GetChestStrategyTriggerLogLabel(factor, length));
    }

    private static string GetChestStrategyTriggerLogLabel(float factor, int length)
    {
        return null;
    }

    public static void LogLevelMatchStrategyTrigger(string source, float historyMax, float currentUserScore, float nextLevelDifficulty)
    {
        Reg.PlatformAPI.ReportRealTimeEvent("match_strategy_trigger", source, GetLevelMatchStrategyTriggerLogLabel(historyMax, currentUserScore, nextLevelDifficulty));
    }

    private static string GetLevelMatchStrategyTriggerLogLabel(float historyMax, float currentUserScore, float nextLevelDifficulty)
    {
        return null;
    }

    public static void LogRefill(string action)
    {
        Reg.PlatformAPI.ReportRealTimeEvent("refill", action, GetRefillLogLabel());
    }

    private static string GetRefillLogLabel()
    {
        return null;
    }

    public static void LogLevelOrderGuide(string action, string sku)
    {
        Reg.PlatformAPI.ReportRealTimeEvent("level_order_guide", action, GetLevelOrderGuideLogLabel(sku));
    }

    private static string GetLevelOrderGuideLogLabel(string sku)
    {
        return null;
    }

}
