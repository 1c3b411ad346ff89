/*
 * Sends Firebase events through Reg.PlatformAPI. Callers either pass their own JSON body or get
 * one built here, and user-behaviour events are dropped unless the platform enables that logging.
 */
using SimpleJSON;
using System.Text;

public static class FirebaseAnalyticsUtil
{
    public static void SendEvent(string eventName)
    {
        Reg.PlatformAPI.ReportEventByFireBase(eventName, GetEventBaseInfo());
    }

    public static void SendEvent(string eventName, string json)
    {
        Reg.PlatformAPI.ReportEventByFireBase(eventName, json);
    }

    /// <summary>
    /// 记录用户操作 
    /// </summary>
    /// <param name="eventName">事件id</param>
    public static void recordUserBehavior(string eventName, string key = null, string value = null)
    {
        if (!Reg.PlatformAPI.IsUserBehaviorLogEnable())
        {
            return;
        }

        // The body comes from AnalyticHelper.GetAccountInfo, with key and value passed on to it.
        string body = AnalyticHelper.GetAccountInfo(key, value);
        Reg.PlatformAPI.ReportEventByFireBase(eventName, body);
    }

    public static string GetEventBaseInfo()
    {
        var info = new StringBuilder("");

        JSONObject json = new JSONObject();
        json.Add("info", info.ToString());
        return json.ToString();
    }
}
