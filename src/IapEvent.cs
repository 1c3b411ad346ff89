/*
 * Sends purchase-flow analytics for the floating entry and the guide dialog through
 * Reg.PlatformAPI.ReportRealTimeEvent. Each method fixes a category ("iap_float" or "iap_guide")
 * and an action.
 */
using RedefineDef;

public static class IapEvent
{
    public static void LogFloatShow()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_float", "show", GetLabel());
    }

    public static void LogFloatClick()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_float", "click", GetLabel());
    }

    public static void LogGuideDialogShow()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "show", GetLabel());
    }

    public static void LogGuideDialogClose()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "close", GetLabel());
    }

    public static void LogGuidePurchase()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "purchase", GetLabel());
    }

    public static void LogGuidePurchaseSuccesss()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("iap_guide", "purchase_success", GetLabel());
    }

    /// <summary>
    /// Supplies the label for all six reports; because it returns null, no report carries a label.
    /// </summary>
    private static string GetLabel()
    {
        return null;
    }
}
