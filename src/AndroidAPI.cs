/*
 * Wraps the Android side of the game behind IPlatformAPI. Initialize binds nine Java classes whose
 * names are built under the app's package identifier, and most other methods forward to a static
 * Java method on one of those handles. Each forwarding method checks its handle first. When the
 * handle is null it returns a fixed fallback (null, empty, false, true or a default number), so
 * calls made before Initialize, or after a failed one, never touch a null handle. The
 * remote-config and testing readers also require the runtime platform to be Android. The
 * remote-config handle is static and shared, while the others belong to each instance.
 */
using System;
using UnityEngine;

public class AndroidAPI : IPlatformAPI
{
	/// <summary>
	/// Handle to the activity class. Purchases, sharing, config, toasts, launch state and several
	/// analytics calls go through it. It stays null until Initialize creates it.
	/// </summary>
	private AndroidJavaClass activityClass;

	private AndroidJavaClass androidUtility;

	private AndroidJavaClass analyticsHelperClass;

	private AndroidJavaClass firebaseAnalyticsHelperClass;

	private AndroidJavaClass userNotificationManagerClass;

	private AndroidJavaClass adBridgeClass;

	/// <summary>
	/// Static, unlike the other handles. It is shared by all AndroidAPI instances and replaced by
	/// whichever instance last ran Initialize.
	/// </summary>
	private static AndroidJavaClass remoteConfigHelper;

	private AndroidJavaClass notificationUtil;

	private AndroidJavaClass testingConfig;

	public void Initialize()
	{
		// The frame-rate cap is set outside the try block, so it still applies if binding the Java
		// classes fails.
		Application.targetFrameRate = 60;
		// All bindings sit in one try block. If one constructor throws, the handles assigned
		// before it stay bound and the ones after it stay null on a first run, so callers of those
		// get the null fallbacks.
		try
		{
			activityClass = new AndroidJavaClass(GetJavaClassName("UnityPlayerActivity"));
			androidUtility = new AndroidJavaClass(GetJavaClassName("util.Utility"));
			analyticsHelperClass = new AndroidJavaClass(GetJavaClassName("analytics.AnalyticsHelper"));
			firebaseAnalyticsHelperClass = new AndroidJavaClass(GetJavaClassName("analytics.FirebaseAnalyticsHelper"));
			userNotificationManagerClass = new AndroidJavaClass(GetJavaClassName("notification.UserNotificationManager"));
			remoteConfigHelper = new AndroidJavaClass(GetJavaClassName("config.RemoteConfigHelper"));
			adBridgeClass = new AndroidJavaClass(GetJavaClassName("adbridge.UnityAdBridge"));
			notificationUtil = new AndroidJavaClass(GetJavaClassName("notification.NotificationUtil"));
			testingConfig = new AndroidJavaClass(GetJavaClassName("unityInterface.TestingConfig"));
		}
		catch (Exception)
		{
			// The exception is swallowed, and this log line is the only sign that some handles may
			// be unbound.
			Debug.Log("API initialize failed!");
		}
	}

	/// <summary>
	/// Prefixes the app identifier to a relative class name. For example, identifier a.b with
	/// "util.Utility" gives "a.b.util.Utility".
	/// </summary>
	public static string GetJavaClassName(string className)
	{
		return string.Format("{0}.{1}", Application.identifier, className);
	}

	public void HidePlatformSplash()
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("hideAndroidSplash");
		}
	}

	public string GetHttpHeader()
	{
		if (androidUtility == null)
		{
			return null;
		}
		return androidUtility.CallStatic<string>("getHttpHeader");
	}

	public string GetReferKeyword()
	{
		if (activityClass != null)
		{
			return activityClass.CallStatic<string>("getUserKeyword");
		}
		return string.Empty;
	}

	/// <summary>
	/// Falls back to Unity's own Application.version when the bridge is missing, rather than null
	/// or empty like the other string getters.
	/// </summary>
	public string GetVersionName()
	{
		if (activityClass == null)
		{
			return Application.version;
		}
		return activityClass.CallStatic<string>("getVersionName");
	}

	public string GetLicenceId()
	{
		if (androidUtility != null)
		{
			return androidUtility.CallStatic<string>("getLicenceId");
		}
		return string.Empty;
	}

	public void ShowToast(string message)
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("showToast", message);
		}
	}

	public void PerformHapticFeedback()
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("performHapticFeedback");
		}
	}

	/// <summary>
	/// Returns null without the bridge, so price display code must handle a missing price.
	/// </summary>
	public string GetSkuPrice(string sku)
	{
		if (activityClass != null)
		{
			return activityClass.CallStatic<string>("getSkuPrice", sku);
		}
		return null;
	}

	public void MakePurchase(string sku)
	{
		if (activityClass != null)
		{
			// Java also receives the verify_iap remote-config value as a string. It is "0" when
			// config or the key is absent, and it is read fresh through ConfigController on every
			// purchase.
			activityClass.CallStatic("buyCredits", sku, ConfigController.GetVerifyIapEnabled().ToString());
		}
	}

	public bool IsAdFreeUser()
	{
		if (activityClass == null)
		{
			return false;
		}
		return activityClass.CallStatic<bool>("getRemoveAdsUnlocked");
	}

	public string GetViewConfig(int viewId)
	{
		if (activityClass != null)
		{
			return activityClass.CallStatic<string>("getViewConfig", viewId);
		}
		return null;
	}

	public void ShareGame()
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("shareApp");
		}
	}

	public void ContactUs()
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("sendFeedback");
		}
	}

	public void RateUs()
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("rateUs");
		}
	}

	/// <summary>
	/// A true result only means the code was handed to Java; the verification outcome isn't
	/// returned here. A null or empty code, or a missing handle, returns false without any Java
	/// call.
	/// </summary>
	public bool TryVerifyGiftCode(string giftCode)
	{
		if (string.IsNullOrEmpty(giftCode))
		{
			return false;
		}
		if (activityClass == null)
		{
			return false;
		}
		activityClass.CallStatic("verifyGiftCode", giftCode);
		return true;
	}

	public bool IsAppInstalled(string appStoreId)
	{
		if (androidUtility == null)
		{
			return false;
		}
		return androidUtility.CallStatic<bool>("isAppInstalled", appStoreId);
	}

	public bool OpenInMarket(string appStoreId)
	{
		if (androidUtility == null)
		{
			return false;
		}
		return androidUtility.CallStatic<bool>("openInMarket", appStoreId);
	}

	public string GetLaunchUrlString()
	{
		if (activityClass == null)
		{
			return null;
		}
		return activityClass.CallStatic<string>("getLaunchURLString");
	}

	public string GetConfigString(bool force)
	{
		if (activityClass == null)
		{
			return null;
		}
		// The force flag crosses to Java as a string ("True" or "False" from bool.ToString),
		// together with an array of eleven empty strings.
		return activityClass.CallStatic<string>("getConfigString", force.ToString(), new string[11]
		{
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			string.Empty
		});
	}

	public void ReportEvent(string category, object action, object label)
	{
		if (analyticsHelperClass != null)
		{
			// All three arguments are converted with ToString, so each must be non-null or this
			// line throws before reaching Java.
			analyticsHelperClass.CallStatic("sendEvents", category.ToString(), action.ToString(), label.ToString());
		}
	}

	public void ReportRealTimeEvent(string category, object action, string label)
	{
		if (analyticsHelperClass != null)
		{
			// Only action is converted here; category and label pass through as they are, so
			// action must be non-null.
			analyticsHelperClass.CallStatic("sendRealTimeEvents", category, action.ToString(), label);
		}
	}

	public bool IsUserBehaviorLogEnable()
	{
		if (activityClass == null)
		{
			return false;
		}
		return activityClass.CallStatic<bool>("isUserBehaviorLogEnable");
	}

	public void ReportEventByFireBase(string eventName, string paramsJson)
	{
		if (firebaseAnalyticsHelperClass != null)
		{
			firebaseAnalyticsHelperClass.CallStatic("sendEvent", eventName, paramsJson);
		}
	}

	public void RecordFbAppEvent(string name)
	{
		if (activityClass != null)
		{
			// Both overloads call the same Java logEvent, with either one or three string
			// arguments.
			activityClass.CallStatic("logEvent", name);
		}
	}

	public void RecordFbAppEvent(string name, string valueToSumString, string paramsString)
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("logEvent", name, valueToSumString, paramsString);
		}
	}

	public void RecordPurchaseSuccess(string valueToSumString)
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("purchaseSuccess", valueToSumString);
		}
	}

	public bool IsFuncEnableByRemoteKey(string key)
	{
		// Returns true only on an Android runtime with the helper bound and Java reporting the key
		// enabled. Every other case gives false, so remotely switched features default to off.
		return Application.platform == RuntimePlatform.Android && remoteConfigHelper != null && remoteConfigHelper.CallStatic<bool>("isKeyEnable", key);
	}

	public int GetValueByRemoteKey(string key, int defaultValue)
	{
		// defaultValue is used only off Android or when the helper is unbound. Once the helper is
		// bound, the Java value is returned as it is.
		if (Application.platform == RuntimePlatform.Android && remoteConfigHelper != null)
		{
			return remoteConfigHelper.CallStatic<int>("getValueByKey", key);
		}
		return defaultValue;
	}

	public bool IsNotificationOn()
	{
		// A missing bridge reports notifications as on, unlike most boolean fallbacks in this
		// class, which return false.
		if (userNotificationManagerClass == null)
		{
			return true;
		}
		return userNotificationManagerClass.CallStatic<bool>("isNotificationOn");
	}

	public void SetIsNotificationOn(bool isOn)
	{
		if (userNotificationManagerClass != null)
		{
			// Booleans cross to Java as the ints 1 or 0, here and in RecordMissionFuncEnable.
			userNotificationManagerClass.CallStatic("setIsNotificationOn", isOn ? 1 : 0);
		}
	}

	public bool IsLaunchFromNotification()
	{
		if (userNotificationManagerClass == null)
		{
			return false;
		}
		return userNotificationManagerClass.CallStatic<bool>("isFromNotification");
	}

	public void RequestNotification()
	{
	}

	public void RecordCurrentStatus(int level, int chest, int chestStat)
	{
		if (userNotificationManagerClass != null)
		{
			// The record methods push the current progress to the notification manager on every
			// call; nothing is cached on this side.
			userNotificationManagerClass.CallStatic("recordCurrentStatus", level, chest, chestStat);
		}
	}

	public void RecordMaxPassedLevel(int level)
	{
		if (userNotificationManagerClass != null)
		{
			userNotificationManagerClass.CallStatic("recordMaxPassedLevel", level);
		}
	}

	public void RecordMissionProgress(int id, int progress, int goal)
	{
		if (userNotificationManagerClass != null)
		{
			userNotificationManagerClass.CallStatic("recordMissionProgress", id, progress, goal);
		}
	}

	public void RecordMissionFuncEnable(bool enable)
	{
		if (userNotificationManagerClass != null)
		{
			userNotificationManagerClass.CallStatic("recordMissionFuncEnable", enable ? 1 : 0);
		}
	}

	/// <summary>
	/// The daily-challenge and mission launch checks ask the activity class, while
	/// IsLaunchFromNotification asks the notification manager.
	/// </summary>
	public bool IsFromDailyChallengeNotify()
	{
		if (activityClass == null)
		{
			return false;
		}
		return activityClass.CallStatic<bool>("isFromDailyChallengeNotify");
	}

	public bool IsFromMissionNotify()
	{
		if (activityClass == null)
		{
			return false;
		}
		return activityClass.CallStatic<bool>("isFromMissionNotify");
	}

	/// <summary>
	/// The five ad and guide getters share one pattern. On Android with a bound helper they read
	/// the Java value; otherwise they return a hard-coded default: 1 for the test types, 10 for the
	/// count and 14400 for the time.
	/// </summary>
	public int GetAdLimitTestType()
	{
		if (Application.platform == RuntimePlatform.Android && remoteConfigHelper != null)
		{
			return remoteConfigHelper.CallStatic<int>("getAdTestType");
		}
		return 1;
	}

	public int GetAdLimitCount()
	{
		if (Application.platform == RuntimePlatform.Android && remoteConfigHelper != null)
		{
			return remoteConfigHelper.CallStatic<int>("getAdLimitCount");
		}
		return 10;
	}

	public int GetAdLimitTime()
	{
		if (Application.platform == RuntimePlatform.Android && remoteConfigHelper != null)
		{
			return remoteConfigHelper.CallStatic<int>("getAdLimitTime");
		}
		return 14400;
	}

	public int GetIAPGuideTestType()
	{
		if (Application.platform == RuntimePlatform.Android && remoteConfigHelper != null)
		{
			return remoteConfigHelper.CallStatic<int>("getIapGuideTestType");
		}
		return 1;
	}

	public int GetPurchasedGuideTestType()
	{
		if (Application.platform == RuntimePlatform.Android && remoteConfigHelper != null)
		{
			return remoteConfigHelper.CallStatic<int>("getPurchasedGuideTestType");
		}
		return 1;
	}

	/// <summary>
	/// Returns an empty string rather than null when unavailable, and GetTestGroup does the same.
	/// </summary>
	public string GetTestConfig()
	{
		if (Application.platform == RuntimePlatform.Android && testingConfig != null)
		{
			return testingConfig.CallStatic<string>("getConfig");
		}
		return "";
	}

	public string GetTestGroup()
	{
		if (Application.platform == RuntimePlatform.Android && testingConfig != null)
		{
			return testingConfig.CallStatic<string>("getTestGroup");
		}
		return "";
	}

	public string eud(string str)
	{
		if (activityClass == null)
		{
			return null;
		}
		return activityClass.CallStatic<string>("EUD", str);
	}

	public string eudd(string str)
	{
		if (activityClass == null)
		{
			return null;
		}
		return activityClass.CallStatic<string>("EUDD", str);
	}

	public void ShowFAQ()
	{
	}

	public void SyncTime()
	{
		if (activityClass != null)
		{
			activityClass.CallStatic("syncTimestamp");
		}
	}

	public void PrintLog(string msg)
	{
		if (adBridgeClass != null)
		{
			// Logging goes through the ad bridge handle, so it depends on that binding and not on
			// the activity class.
			adBridgeClass.CallStatic("logMsg", msg);
		}
	}
}
