/*
 * Drives the purchase, rewarded video, deep-link and server-time flows with the game started
 * through Host. Each flow is fed either by calling a controller directly or by sending the
 * messages the Android side would send through AndroidDevice.UnitySendMessage. Listener callbacks
 * are collected into per-test lists so that their order can be asserted, and TestBase.Sent counts
 * what each flow sent back to the Android side. Scripting AndroidDevice.Answers decides whether
 * billing replies at once or stays silent.
 */
using System.Collections.Generic;
using Foundation;
using RedefineDef;
using UnityEngine;
using Xunit;

// The platform jobs from their callers and from the Android side's messages, with the game started.
public class PurchaseTests : TestBase
{
    /// <summary>
    /// Holds the "paid" and "failed" lines in arrival order, and xUnit builds a new instance, and
    /// so a new list, for each test.
    /// </summary>
    readonly List<string> results = new List<string>();

    public PurchaseTests()
    {
        Host.Start();
        // Success is recorded by the paid unit's sku and failure by the event's string value,
        // which the asserts below show is the sku as well.
        Reg.EventDispatcher.AddEventListener<AppEvent<PayableUnit, string>>("paymentSucceed", e => results.Add("paid " + e.Value.Item1.Sku));
        Reg.EventDispatcher.AddEventListener<AppEvent<PayableUnit, string>>("paymentFailed", e => results.Add("failed " + e.Value.Item2));
    }

    /// <summary>
    /// Every purchase is a coin unit priced 1.99, so the analytics lines asserted below carry 1.99.
    /// </summary>
    static void Buy(string sku) => PaymentController.Instance.GotoPayment(PayableUnit.Create(sku, "1.99", PayableType.Coin, 1));

    // Test code alone answers paid, or not at all.
    static void BillingAnswers(string method) => AndroidDevice.Answers["buyCredits"] = args =>
    {
        // With a method name, billing replies at once with that message and the sku passed to
        // buyCredits; with null it stays silent, leaving the purchase pending until the test
        // answers itself.
        if (method != null) AndroidDevice.UnitySendMessage("PaymentController", method, (string)args[0]);
        return null;
    };

    [Fact]
    public void AnUnpaidPurchaseFails()
    {
        Buy("coin_2");
        // With no billing answer scripted, the purchase is expected to fail before Buy returns.
        Assert.Equal(new[] { "failed coin_2" }, results);
        Assert.Equal(1, Sent("buyCredits(coin_2, 0)"));
        // A failure also sends a toast and three analytics calls, each exactly once.
        Assert.Equal(1, Sent("showToast(coin_2)"));
        Assert.Equal(1, Sent("sendRealTimeEvents(sku_click, 1.99, failure)"));
        Assert.Equal(1, Sent("sendEvent(purchase_cancel, {\"currency\":\"USD\",\"price\":\"1.99\"})"));
        Assert.Equal(1, Sent("logEvent(fb_mobile_purchase_failed, 1.99, {\"fb_currency\":\"USD\"})"));
        // A failed purchase must not set the stored purchased flag.
        Assert.False(IapStrategy.GetIsPurchased());
    }

    [Fact]
    public void APaidPurchaseSucceedsOnce()
    {
        BillingAnswers("PaymentSuccess");
        Buy("coin_2");
        // This second success for the same sku must be ignored, because nothing is pending any
        // more, so results keeps a single line.
        AndroidDevice.UnitySendMessage("PaymentController", "PaymentSuccess", "coin_2");
        Assert.Equal(new[] { "paid coin_2" }, results);
        Assert.True(IapStrategy.GetIsPurchased());
        // Success stores both the purchased flag and the last purchased sku.
        Assert.Equal("coin_2", TestHelper.GetLastPurchaseSku());
        Assert.Equal(1, Sent("sendRealTimeEvents(sku_click, 1.99, success)"));
        Assert.Equal(1, Sent("purchaseSuccess(1.99)"));
    }

    [Fact]
    public void OnlyAnswersForThePendingSkuCount()
    {
        BillingAnswers(null);
        Buy("coin_5");
        // Answers for other skus while coin_5 is pending, including a failure, must raise no
        // event.
        foreach (var sku in new[] { "coin_2", "no_ads" }) AndroidDevice.UnitySendMessage("PaymentController", "PaymentSuccess", sku);
        AndroidDevice.UnitySendMessage("PaymentController", "PaymentFailure", "coin_2");
        Assert.Empty(results);
        // Sku matching ignores case, and the event carries the pending unit, so "paid coin_5" is
        // recorded.
        AndroidDevice.UnitySendMessage("PaymentController", "PaymentSuccess", "COIN_5");
        Assert.Equal(new[] { "paid coin_5" }, results);
        Buy("no_ads");
        AndroidDevice.UnitySendMessage("PaymentController", "PaymentSuccess", "NO_ADS");
        // Once no_ads has completed, a repeat adds nothing.
        AndroidDevice.UnitySendMessage("PaymentController", "PaymentSuccess", "no_ads");
        Assert.Equal(new[] { "paid coin_5", "paid no_ads" }, results);
    }

    [Fact]
    public void RetryResendsOnlyAPendingPurchase()
    {
        BillingAnswers(null);
        Buy("coin_10");
        // A retry resends buyCredits for the pending purchase, raising the count from 1 to 2.
        Reg.EventDispatcher.DispatchEvent("paymentRetry");
        Assert.Equal(2, Sent("buyCredits(coin_10, 0)"));
        AndroidDevice.UnitySendMessage("PaymentController", "PaymentFailure", "coin_10");
        Reg.EventDispatcher.DispatchEvent("paymentRetry");
        // The failure cleared the pending purchase, so this retry sends nothing and the count
        // stays at 2.
        Assert.Equal(2, Sent("buyCredits(coin_10, 0)"));
        Assert.Equal(new[] { "failed coin_10" }, results);
    }
}

/// <summary>
/// Checks the rewarded video slot, with listeners that record "loaded", "rewarded" and "closed" in
/// the order VideoController fires them.
/// </summary>
public class RewardedVideoTests : TestBase
{
    readonly List<string> events = new List<string>();
    const int Ad = (int)AdViewId.RewardVideo;

    public RewardedVideoTests()
    {
        Host.Start();
        VideoController.Instance.AddEventListener(Ad, e => events.Add("loaded"), e => events.Add("rewarded"), e => events.Add("closed"));
    }

    [Fact]
    public void ALoadedVideoIsShownAndRewarded()
    {
        // Before any load, showing fails and fires no callback.
        Assert.False(VideoController.Instance.TryLookVideo(Ad));
        Host.Execute("click NewGameBtn");
        VideoController.Instance.LoadAd(Ad);
        Assert.True(VideoController.Instance.IsLoaded(Ad));
        Assert.True(VideoController.Instance.TryLookVideo(Ad));
        Assert.Equal(new[] { "loaded", "rewarded", "closed" }, events);
        // Showing consumes the load, so the slot is no longer loaded.
        Assert.False(VideoController.Instance.IsLoaded(Ad));
        // Watch counts are kept by IapStrategy and stored, so two calls read 2 from both places.
        IapStrategy.AddVideoAdWatchCnt();
        IapStrategy.AddVideoAdWatchCnt();
        Assert.Equal(2, IapStrategy.GetVideoAdWatchCnt());
        Assert.Equal(2, KVStorage.GetInt(IapStrategy.KEY_VIDEO_AD_WATCH_COUNT));
    }

    [Fact]
    public void TheSlotReloadsOnCloseWhereTheBridgeSaysSo()
    {
        // When the bridge answers true, closing starts a new load, which gives the fourth "loaded"
        // and a loaded slot.
        AndroidDevice.Answer("isLoadAdOnVideoClose", true);
        VideoController.Instance.LoadAd(Ad);
        VideoController.Instance.TryLookVideo(Ad);
        Assert.Equal(new[] { "loaded", "rewarded", "closed", "loaded" }, events);
        Assert.True(VideoController.Instance.IsLoaded(Ad));
    }

    [Fact]
    public void AnUnknownAdIdDoesNothing()
    {
        // Id 99 is not a known slot, so loading sends nothing to the Android side and runs no
        // callback.
        VideoController.Instance.LoadAd(99);
        Assert.False(VideoController.Instance.IsLoaded(99));
        Assert.False(VideoController.Instance.TryLookVideo(99));
        Assert.Equal(0, Sent("loadAd(99)"));
        Assert.Empty(events);
    }
}

/// <summary>
/// Checks how GameMaster reads the launch URL and how it splits URLs into OpenCommand and
/// OpenParameters.
/// </summary>
public class DeepLinkTests : TestBase
{
    public DeepLinkTests() => Host.Start();

    static void Open(string url) => AndroidDevice.UnitySendMessage("GameMaster", "HandleOpenURL", url);

    [Fact]
    public void TheLaunchUrlIsReadOnce()
    {
        AndroidDevice.Answer("getLaunchURLString", "pet://gift?key=value&key2=val2");
        GameMaster.Instance.TryCheck();
        GameMaster.Instance.TryCheck();
        // Two checks make only one getLaunchURLString call, so the launch URL is read a single
        // time.
        Assert.Equal(1, Sent("getLaunchURLString()"));
        Assert.Equal("gift", GameMaster.Instance.OpenCommand);
        Assert.Equal("val2", GameMaster.Instance.OpenParameters["key2"]);
    }

    [Fact]
    public void AGiftCodeIsSentForChecking()
    {
        Open("pet://giftcode?code=AB12");
        Assert.Equal(1, Sent("verifyGiftCode(AB12)"));
        // Another command, a missing code parameter or no query sends no further verify call.
        foreach (var url in new[] { "pet://other?code=CD34", "pet://giftcode?gift=CD34", "pet://giftcode" }) Open(url);
        Assert.Single(AndroidDevice.Calls, c => c.Contains("verifyGiftCode"));
    }

    [Fact]
    public void UrlsAreParsedIntoCommandAndParameters()
    {
        // Pairs split on both & and ;, only the first = separates key from value, a repeated key
        // joins its values with a comma ("1,2"), and a bare key maps to "".
        Open("pet://gift?a=1&b=x=y;a=2&flag");
        Assert.Equal("gift", GameMaster.Instance.OpenCommand);
        Assert.Equal(new Dictionary<string, string> { ["a"] = "1,2", ["b"] = "x=y", ["flag"] = "" }, GameMaster.Instance.OpenParameters);
        // Without a query the command is still read, but the parameters become null rather than
        // empty.
        Open("pet://gift");
        Assert.Equal("gift", GameMaster.Instance.OpenCommand);
        Assert.Null(GameMaster.Instance.OpenParameters);
        // With an empty host between the slashes, the URL yields neither a command nor parameters.
        Open("pet:///gift?a=1");
        Assert.Null(GameMaster.Instance.OpenCommand);
        Assert.Null(GameMaster.Instance.OpenParameters);
    }
}

/// <summary>
/// Checks that SyncData's server time falls back to local time, is replaced by a synced value, and
/// then advances with elapsed time.
/// </summary>
public class ServerTimeTests : TestBase
{
    [Fact]
    public void ThePlatformTimeIsTakenAndRunsOn()
    {
        // Before any sync, server time equals local Unix time, and the range allows one tick
        // between the two reads.
        Assert.InRange(MonoSingleton<SyncData>.Instance.GetServerTimestamp() - TimeUtil.GetCurrentUnixTimeStamp(), -1, 0);
        Host.Start();
        Assert.Equal(1, Sent("syncTimestamp()"));
        Assert.InRange(MonoSingleton<SyncData>.Instance.GetServerTimestamp() - TimeUtil.GetCurrentUnixTimeStamp(), 0, 1);
        Host.Execute("send GameMaster OnTimestampSynced 1700000000");
        Assert.InRange(MonoSingleton<SyncData>.Instance.GetServerTimestamp(), 1700000000, 1700000001);
        // After 700 ms the synced value is expected to have moved on by one or two seconds, so it
        // runs on with elapsed time rather than staying fixed.
        System.Threading.Thread.Sleep(700);
        Assert.InRange(MonoSingleton<SyncData>.Instance.GetServerTimestamp(), 1700000001, 1700000002);
    }
}
