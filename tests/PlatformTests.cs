/*
 * Checks platform-backed helpers one rule at a time: config with defaults, A/B test values and the
 * ad-view limit window, stored IAP flags and guide timing, analytics, the bridge keyword, a file
 * cache with expiry and a size limit, and small utilities such as content types, colour helpers,
 * the UI registry and the event dispatcher. Most tests script bridge replies with
 * AndroidDevice.Answer, act, and then check the returned values and what was sent through
 * TestBase.Sent or stored in KVStorage. TestBase gives each test a fresh data path and a reset
 * Android side, so stored values do not carry from one test to the next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Foundation;
using Game.Core;
using Game.Data;
using Game.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks ConfigController values read from the JSON that getConfigString returns.
/// </summary>
public class ConfigTests : TestBase
{
    [Fact]
    public void ValuesComeFromThePlatformConfig()
    {
        AndroidDevice.Answer("getConfigString", "{\"easy_start_lvl\": 5, \"default_easy_rate\": 0.25, \"interstial\": {\"interval\": 30, \"interval_enable\": 0}}");
        Assert.Equal(5, ConfigController.EasyModeStartLevel);
        Assert.Equal(0.25f, ConfigController.DefaultEasyRate);
        // Keys absent from the JSON keep their defaults, so the hard mode start level stays at 20
        // while the keys that are present override theirs.
        Assert.Equal(20, ConfigController.HardModeStartLevel);
        Assert.Equal(30, ConfigController.GetInterstitialInterval());
        Assert.Equal(0, ConfigController.GetInterstitialIntervalEnable());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("not json")]
    public void EmptyOrBadConfigGivesDefaults(string config)
    {
        // Null, empty and unparsable config all fall back to the same defaults: easy start 1, rate
        // 0.15, interval 60, interval enabled 1 and IAP verification 0.
        AndroidDevice.Answer("getConfigString", config);
        Assert.Equal(1, ConfigController.EasyModeStartLevel);
        Assert.Equal(0.15f, ConfigController.DefaultEasyRate);
        Assert.Equal(60, ConfigController.GetInterstitialInterval());
        Assert.Equal(1, ConfigController.GetInterstitialIntervalEnable());
        Assert.Equal(0, ConfigController.GetVerifyIapEnabled());
    }
}

/// <summary>
/// Checks TestHelper's test settings from the bridge and its ad-view limit, whose view count and
/// window end are stored under almcnt and almetime.
/// </summary>
public class TestHelperTests : TestBase
{
    [Fact]
    public void ConfigGroupSkuAndModesComeFromThePlatformAndStorage()
    {
        // With no config answered, the difficulty mode is 0.
        Assert.Equal(0, TestHelper.GetDiffMode());
        AndroidDevice.Answer("getConfig", "{\"diff_mode\": 2, \"inters_ad\": 1}");
        AndroidDevice.Answer("getTestGroup", "B");
        AndroidDevice.Answer("getIapGuideTestType", 3);
        // The last purchased sku is recorded locally rather than asked of the bridge.
        TestHelper.RecordPurchasedAction("coin_5");
        Assert.Equal(2, TestHelper.GetDiffMode());
        Assert.Equal(1, TestHelper.GetInterstitialAdConfig());
        Assert.Equal("B", TestHelper.GetTestGroup());
        Assert.Equal(3, TestHelper.GetIapGuideTestMode());
        Assert.Equal("coin_5", TestHelper.GetLastPurchaseSku());
    }

    [Fact]
    public void AdViewsUpToTheLimitOpenTheLimitWindow()
    {
        // Ad test type 2 turns on limit mode, here with a limit of 3 views and a 100-second
        // window.
        AndroidDevice.Answer("getAdTestType", 2);
        AndroidDevice.Answer("getAdLimitCount", 3);
        AndroidDevice.Answer("getAdLimitTime", 100);
        Assert.True(TestHelper.IsAdLimitMode());
        TestHelper.RecordAdViewCountForLimit();
        TestHelper.RecordAdViewCountForLimit();
        // Below the limit, each view is counted in storage and videos stay enabled.
        Assert.True(TestHelper.IsVideoAdEnable());
        Assert.Equal(2, KVStorage.GetInt("almcnt"));
        // The third view reaches the limit of 3, so the window end is set about 100 seconds past
        // now and the count drops back to 0.
        TestHelper.RecordAdViewCountForLimit();
        Assert.InRange(TestHelper.GetAdLimitEndTime() - TimeUtil.GetCurrentUnixTimeStamp(), 99, 100);
        Assert.Equal(0, KVStorage.GetInt("almcnt"));

        // Inside the window videos are off and views are not counted.
        KVStorage.SetInt("almetime", TimeUtil.GetCurrentUnixTimeStamp() + 50);
        Assert.False(TestHelper.IsVideoAdEnable());
        TestHelper.RecordAdViewCountForLimit();
        Assert.Equal(0, KVStorage.GetInt("almcnt"));

        // A window that has ended, or one longer than the limit time, does not limit.
        KVStorage.SetInt("almetime", TimeUtil.GetCurrentUnixTimeStamp() - 1);
        Assert.True(TestHelper.IsVideoAdEnable());
        KVStorage.SetInt("almetime", TimeUtil.GetCurrentUnixTimeStamp() + 500);
        Assert.True(TestHelper.IsVideoAdEnable());
    }

    [Fact]
    public void ViewsAreNotCountedOutsideAdLimitMode()
    {
        // Type 1 is not limit mode, so even with a limit of 1 a view opens no window and videos
        // stay on.
        AndroidDevice.Answer("getAdTestType", 1);
        AndroidDevice.Answer("getAdLimitCount", 1);
        TestHelper.RecordAdViewCountForLimit();
        Assert.Equal(0, TestHelper.GetAdLimitEndTime());
        Assert.True(TestHelper.IsVideoAdEnable());
    }
}

/// <summary>
/// Checks IapStrategy's stored flags, the rules for enabling and triggering the IAP guide, and its
/// timer measured against SyncData's server time.
/// </summary>
public class IapStrategyTests : TestBase
{
    [Fact]
    public void FlagsAreStoredAndReRead()
    {
        Assert.False(IapStrategy.GetIsPurchased());
        IapStrategy.SetPurchased();
        IapStrategy.SetPropConsumed();
        IapStrategy.SetIapGuideSource("shop");
        IapStrategy.RecordNewUserLevelDiscountPurchased();
        Assert.True(KVStorage.GetBool(IapStrategy.KEY_IS_PURCHASED));
        // The stored flag, the getter and the IsPurchased property all agree after SetPurchased.
        Assert.True(IapStrategy.GetIsPurchased() && IapStrategy.IsPurchased);
        Assert.True(IapStrategy.GetIsPropConsumed());
        Assert.Equal("shop", IapStrategy.GetIapGuideSource());
        Assert.True(IapStrategy.IsNewUserLevelDiscountPurchased());
    }

    [Fact]
    public void GuideCanBeEnabledOnlyBeforeTriggerOrPurchase()
    {
        IapStrategy.SetIAPGuideEnableShow(true);
        Assert.True(IapStrategy.IAPGuideEnableShow);
        IapStrategy.SetIAPGuideTriggered();
        IapStrategy.SetIAPGuideEnableShow(false);
        // After the trigger, enabling has no effect, so the flag stays false after this
        // false-then-true pair.
        IapStrategy.SetIAPGuideEnableShow(true);
        Assert.False(IapStrategy.IAPGuideEnableShow);
        Assert.True(IapStrategy.GetIsIAPGuideTriggered());
    }

    [Fact]
    public void PurchaseBlocksTheGuideTrigger()
    {
        IapStrategy.SetPurchased();
        // Being purchased stops the guide from being marked as triggered.
        IapStrategy.SetIAPGuideTriggered();
        Assert.False(IapStrategy.GetIsIAPGuideTriggered());
    }

    [Fact]
    public void GuideTimeRunsFromServerTime()
    {
        // Syncing pins server time at 1000000, so the guide times below are exact.
        MonoSingleton<SyncData>.Instance.OnTimestampSynced("1000000");
        IapStrategy.RecordIAPGuideEndTime();
        Assert.Equal(1000000 + IapStrategy.IAP_GUIDE_VALID_TIME, IapStrategy.GetIAPGuideEndTime());
        Assert.True(IapStrategy.IsInIAPGuideShowTime());
        KVStorage.SetInt(IapStrategy.KEY_IAP_GUIDE_END_TIME, 1000000 + 93784);
        // 93784 seconds is 26 h 3 min 4 s (93600 + 180 + 4), and hours are not wrapped at 24.
        Assert.Equal("26:03:04", IapStrategy.GetIAPGuideTimeLeft());
        KVStorage.SetInt(IapStrategy.KEY_IAP_GUIDE_END_TIME, 999999);
        // An end time one second in the past shows zeros rather than a negative time, and it also
        // ends the show time.
        Assert.Equal("00:00:00", IapStrategy.GetIAPGuideTimeLeft());
        Assert.False(IapStrategy.IsInIAPGuideShowTime());
    }

    [Fact]
    public void LevelOrderGuideShowsOnceAtLevel20()
    {
        Assert.False(IapStrategy.ShouldShowLevelOrderGuide(19));
        Assert.True(IapStrategy.ShouldShowLevelOrderGuide(20));
        // Recording the show stops level 20 from showing the guide again.
        IapStrategy.RecordNewUserLevelOrderGuideShow();
        Assert.False(IapStrategy.ShouldShowLevelOrderGuide(20));
    }
}

/// <summary>
/// Checks the lines that analytics calls send to the Android side and the once-only milestone rules
/// driven by getValueByKey and isKeyEnable.
/// </summary>
public class AnalyticsTests : TestBase
{
    [Fact]
    public void EventsReachThePlatformWithNamesAndValues()
    {
        FirebaseAnalyticsUtil.SendEvent("open");
        FirebaseAnalyticsUtil.recordUserBehavior("hidden");
        AndroidDevice.Answer("isUserBehaviorLogEnable", true);
        FirebaseAnalyticsUtil.recordUserBehavior("shown");
        AnalyticHelper.LogGuestLogin("success");
        IapEvent.LogFloatShow();
        // SendEvent with only a name adds an empty info value.
        Assert.Equal(1, Sent("sendEvent(open, {\"info\":\"\"})"));
        Assert.Equal(0, Sent("sendEvent(hidden, {})"));
        // User behaviour goes out only once isUserBehaviorLogEnable answers true, so "hidden" is
        // dropped and "shown" is sent.
        Assert.Equal(1, Sent("sendEvent(shown, {})"));
        Assert.Equal(1, Sent("sendRealTimeEvents(login_guest, success, )"));
        Assert.Equal(1, Sent("sendRealTimeEvents(iap_float, show, )"));
    }

    [Fact]
    public void EachMilestoneIsSentOnce()
    {
        // Keys ending in lfx answer 2 and all other keys 5, which gives milestones at levels 2 and
        // 5.
        AndroidDevice.Answers["getValueByKey"] = args => ((string)args[0]).EndsWith("lfx") ? 2 : 5;
        AndroidDevice.Answer("isKeyEnable", true);
        RemoteAnalytics.OnLevelFinish(1);
        // Level 1 is below both milestones and sends nothing.
        Assert.DoesNotContain(AndroidDevice.Calls, c => c.Contains("logEvent") || c.Contains("sendEvent("));
        RemoteAnalytics.OnLevelFinish(2);
        RemoteAnalytics.OnLevelFinish(3);
        Assert.Equal(1, Sent("logEvent(fb_mobile_tutorial_completion)"));
        // Finishing levels 2 and 3 sends the level-2 milestone events only once, even though level
        // 3 is also past 2.
        Assert.Equal(1, Sent("sendEvent(Game_win__2, {})"));
        RemoteAnalytics.OnLevelFinish(5);
        RemoteAnalytics.OnLevelFinish(6);
        Assert.Equal(1, Sent("logEvent(fb_mobile_content_view)"));
        // In the same way, levels 5 and 6 send the level-5 milestone once.
        Assert.Equal(1, Sent("sendEvent(Game_win__5, {})"));
    }

    [Fact]
    public void FacebookMilestonesWaitForTheirSwitch()
    {
        AndroidDevice.Answer("getValueByKey", 1);
        RemoteAnalytics.LogMissionFinish();
        Assert.Equal(0, Sent("logEvent(fb_mobile_add_to_wishlist)"));
        // With no isKeyEnable answer, the switched event is held back, while the daily quest event
        // is sent and the stored count becomes 1.
        Assert.Equal(1, Sent("sendEvent(daily_quest_finish_1, {})"));
        Assert.Equal(1, KVStorage.GetInt("mission_finish_cnt"));
    }
}

/// <summary>
/// Checks where BridgeChecker's keyword comes from and what a re-update message asks of the bridge.
/// </summary>
public class BridgeCheckerTests : TestBase
{
    [Fact]
    public void KeywordComesFromStorageElseThePlatform()
    {
        var checker = MonoSingleton<BridgeChecker>.Instance;
        // With nothing stored and no answer, the keyword is empty.
        Assert.Equal("", checker.GetKeyWord());
        AndroidDevice.Answer("getUserKeyword", "puzzle");
        Assert.Equal("puzzle", checker.GetKeyWord());
        AndroidDevice.Answer("getUserKeyword", "other");
        // After the first non-empty answer, the keyword no longer follows the bridge's later
        // answers.
        Assert.Equal("puzzle", checker.GetKeyWord());
        AndroidDevice.UnitySendMessage("BridgeChecker", "OnReferKeyword", "referred");
        // A referral message replaces the kept keyword.
        Assert.Equal("referred", checker.GetKeyWord());
        AndroidDevice.UnitySendMessage("BridgeChecker", "OnReUpdate", "");
        // A re-update asks for the config string again with true and an array of blank entries.
        Assert.Equal(1, Sent("getConfigString(True, [, , , , , , , , , , ])"));
    }
}

/// <summary>
/// Checks SimpleCache's saves, expiry and eviction, restarting the singleton to see what outlives
/// the old object.
/// </summary>
public class SimpleCacheTests : TestBase
{
    static SimpleCache Restarted()
    {
        // Clearing the private static field makes the next Instance build a new cache, so reads
        // after it show what survived the old one.
        typeof(SimpleCache).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return SimpleCache.Instance;
    }

    [Fact]
    public void SavedDataIsReadUntilClearedAndSurvivesARestart()
    {
        Restarted().SaveCache("page", "<html>");
        // Keys containing characters such as slashes, colons and question marks are accepted as
        // well.
        SimpleCache.Instance.SaveCache("https://example.com/config?v=1", "{}");
        Assert.Equal("<html>", Restarted().ReadCache("page"));
        Assert.Equal("{}", SimpleCache.Instance.ReadCache("https://example.com/config?v=1"));
        Assert.True(SimpleCache.Instance.ClearCache("page"));
        Assert.Null(SimpleCache.Instance.ReadCache("page"));
        // A key that was never saved counts as expired.
        Assert.True(SimpleCache.Instance.isCacheExpiredOrNotExist("never"));
    }

    [Fact]
    public void ExpiredDataIsNotRead()
    {
        // An expiry of -1 makes the data expired from the start.
        Restarted().SaveCache("old", "data", -1);
        Assert.True(SimpleCache.Instance.isCacheExpiredOrNotExist("old"));
        Assert.Null(SimpleCache.Instance.ReadCache("old"));
    }

    [Fact]
    public void PastTheLimitTheEarliestExpiryGoes()
    {
        var cache = Restarted();
        // This saves MAX_CACHE_FILE + 1 entries with expiries 1000, 1001 and so on, so k0 expires
        // earliest, and all of them are still kept.
        for (var i = 0; i <= SimpleCache.MAX_CACHE_FILE; i++) cache.SaveCache("k" + i, "", 1000 + i);
        Assert.False(cache.isCacheExpiredOrNotExist("k0"));
        // One more save evicts the entry with the earliest expiry, k0, and keeps k1 and the new
        // entry.
        cache.SaveCache("new", "", 5000);
        Assert.True(cache.isCacheExpiredOrNotExist("k0"));
        Assert.False(cache.isCacheExpiredOrNotExist("k1"));
        Assert.False(cache.isCacheExpiredOrNotExist("new"));
    }
}

/// <summary>
/// Checks small helpers whose rules are fixed.
/// </summary>
public class SmallRuleTests : TestBase
{
    [Fact]
    public void ContentTypeComesFromTheExtension()
    {
        // The extension is matched without regard to case, and the directory part is ignored.
        Assert.Equal("image/png", ContentTypeUtil.GetFileContentType("dir/a.PNG"));
        Assert.Equal("image/jpeg", ContentTypeUtil.GetFileContentType("b.jpe"));
        // No extension, or an empty path, gives an empty string, while an extension missing from
        // the table throws KeyNotFoundException.
        Assert.Equal("", ContentTypeUtil.GetFileContentType("noext"));
        Assert.Equal("", ContentTypeUtil.GetFileContentType(""));
        Assert.Throws<KeyNotFoundException>(() => ContentTypeUtil.GetFileContentType("c.gif"));
    }

    [Fact]
    public void WinPageGiftIsCoinBelowLevel12ThenSometimesSpin()
    {
        // Below level 12 the gift is always Coin; at level 12, 200 draws are expected to include
        // both kinds, so the choice there is random.
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(GiftType.Coin, GiftManager.Instance.GetWinpageGiftType(11)));
        var gifts = Enumerable.Range(0, 200).Select(_ => GiftManager.Instance.GetWinpageGiftType(12)).ToList();
        Assert.Contains(GiftType.SpinReward, gifts);
        Assert.Contains(GiftType.Coin, gifts);
    }

    [Fact]
    public void PlayerDataIsKeptWithDefaults()
    {
        var user = UserData.Instance;
        // A new user starts with id -1, an empty account and password, and 100 coins.
        Assert.Equal((-1, "", "", 100), (user.PlayerId, user.Account, user.PassWord, user.Coin));
        user.PlayerId = 7;
        user.Account = "me";
        user.PassWord = "pw";
        user.Coin = 250;
        Assert.Equal((7, "me", "pw", 250), (user.PlayerId, user.Account, user.PassWord, user.Coin));
    }

    [Fact]
    public void LevelsAreFoundByIdAndAMissingIdIsEmpty()
    {
        foreach (LevelDegree degree in System.Enum.GetValues(typeof(LevelDegree)))
        {
            // For every difficulty, level 2 has an 81-character answer, and every nonzero
            // character of library matches the answer at the same place, so filling the '0' cells
            // from the answer rebuilds it.
            DataManager.Instance.LoadLevelData(degree);
            var level = DataManager.Instance.GetLevelData(2);
            Assert.Equal(81, level.answer.Length);
            Assert.Equal(level.answer, string.Concat(level.library.Zip(level.answer, (l, a) => l == '0' ? a : l)));
        }
        // An unknown id gives a level whose library is null, not a null level.
        Assert.Null(DataManager.Instance.GetLevelData(99).library);
        Assert.Equal(1, DataHandler.Instance.LoadLevelData(1).levels[0].levelId);
    }

    [Fact]
    public void UiRegistryKeepsTheFirstObject()
    {
        var manager = new GameObject("UI").AddComponent<UIManager>();
        var first = new GameObject("a");
        manager.RegistUIObj("panel", first);
        // A second object registered under the same name is ignored, and the private dictionary
        // read by reflection still holds the first.
        manager.RegistUIObj("panel", new GameObject("b"));
        var objects = (Dictionary<string, GameObject>)typeof(UIManager).GetField("_uiObjects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
        Assert.Same(first, objects["panel"]);
    }

    [Fact]
    public void UiHelpersSetActiveAndColours()
    {
        var image = new GameObject("i", typeof(Image)).GetComponent<Image>();
        var text = new GameObject("t", typeof(Text), typeof(UIManager)).GetComponent<Text>();
        var behaviour = text.GetComponent<UIManager>();
        behaviour.SetActive(false);
        Assert.False(text.gameObject.activeSelf);
        Object.Destroy(behaviour);
        // Once the component is destroyed, its SetActive no longer changes the object.
        behaviour.SetActive(true);
        Assert.False(text.gameObject.activeSelf);

        image.color = new Color(0, 0, 0, 0.25f);
        // Float RGB keeps the existing alpha of 0.25.
        image.SetColor(1f, 0.5f, 0f);
        Assert.Equal(new Color(1f, 0.5f, 0f, 0.25f), image.color);
        image.SetColor(0xFF8000, 255);
        // An int is read as 0xRRGGBB with a separate alpha out of 255, so 0x80 gives green 128/255
        // and 255 gives an alpha of 1.
        Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), image.color);
        image.SetColor("#00FF0080");
        Assert.Equal(new Color(0f, 1f, 0f, 128 / 255f), image.color);
        // A string that does not parse leaves the colour from the earlier call unchanged.
        image.SetColor("green?");
        Assert.Equal(new Color(0f, 1f, 0f, 128 / 255f), image.color);
        text.SetColor("#0000FF");
        text.SetColor(0x00FF00);
        // The int overload without alpha sets alpha to 1 and replaces the earlier string colour.
        Assert.Equal(new Color(0f, 1f, 0f, 1f), text.color);
    }
}

/// <summary>
/// Checks AppEventDispatcher's typed listeners and MultiValue indexing.
/// </summary>
public class EventTests : TestBase
{
    [Fact]
    public void ListenersGetTheTypedEventThatWasDispatched()
    {
        var dispatcher = new AppEventDispatcher();
        var got = new List<object>();
        System.Action<AppEvent<int>> single = e => got.Add(e.data);
        dispatcher.AddEventListener("one", single);
        dispatcher.AddEventListener<AppArrayEvent<int>>("many", e => got.Add(e.data.Sum()));
        dispatcher.AddEventListener<AppListEvent<string>>("list", e => got.Add(e.data.Count));
        // Value[0] indexes the first item of the pair, so 7 and "x" give "x7".
        dispatcher.AddEventListener<AppEvent<int, string>>("pair", e => got.Add(e.Value.Item2 + e.Value[0]));
        dispatcher.AddEventListener<AppEvent>("plain", e => got.Add(e.type));
        dispatcher.DispatchEventWith("one", 4);
        dispatcher.DispatchEventWith("many", new[] { 1, 2 });
        dispatcher.DispatchEventWith("list", new List<string> { "a" });
        dispatcher.DispatchEventWith("pair", 7, "x");
        dispatcher.DispatchEvent("plain");
        dispatcher.RemoveEventListener("one", single);
        dispatcher.DispatchEventWith("one", 5);
        dispatcher.DispatchEventWith("one", "not an int");
        // The array listener sums 1 + 2 to 3 and the list listener counts 1 item, and after
        // removal nothing dispatched to "one" reaches the list.
        Assert.Equal(new object[] { 4, 3, 1, "x7", "plain" }, got);
    }

    [Fact]
    public void MultiValueIndexesItsItemsOnly()
    {
        var value = MultiValue.Create(1, "b", 3.0, 'd', 5L);
        Assert.Equal(new object[] { 1, "b", 3.0, 'd', 5L }, Enumerable.Range(0, 5).Select(i => value[i]));
        // An index past the last item, or below 0, throws IndexOutOfRangeException.
        Assert.Throws<System.IndexOutOfRangeException>(() => value[5]);
        Assert.Throws<System.IndexOutOfRangeException>(() => MultiValue.Create(1, 2)[-1]);
    }
}
