/*
 * Reads tuning values from the JSON config string the platform returns. Every getter calls
 * GetTrigger, which fetches and parses the whole string again, so each read costs a bridge call
 * and a parse. Missing config or a parse failure makes GetTrigger return null, and callers then
 * use their defaults.
 */
using SimpleJSON;
using UnityEngine;

public class ConfigController
{
	public static JSONNode GetTrigger(string key)
	{
		string configString = Reg.PlatformAPI.GetConfigString(false);
		if (string.IsNullOrEmpty(configString))
		{
			return null;
		}
		try
		{
			return JSON.Parse(configString)[key];
		}
		catch
		{
			return null;
		}
	}

	public static int GetTriggerOrDefault(string key, int defaultValue)
	{
		JSONNode trigger = GetTrigger(key);
		if (trigger != null)
		{
			// The value is logged only when the key is found, converted the same way it is about
			// to be returned.
			Debug.Log($"using config: {key}={trigger.AsInt}");
		}
		if (trigger == null)
		{
			return defaultValue;
		}
		return trigger.AsInt;
	}

	public static float GetTriggerOrDefault(string key, float defaultValue)
	{
		JSONNode trigger = GetTrigger(key);
		if (trigger != null)
		{
			Debug.Log($"using config: {key}={trigger.AsFloat}");
		}
		if (trigger == null)
		{
			return defaultValue;
		}
		return trigger.AsFloat;
	}

	/// <summary>
	/// Returns 0 when the config has no verify_iap entry; MakePurchase sends this value to Java as
	/// a string.
	/// </summary>
	public static int GetVerifyIapEnabled()
	{
		JSONNode trigger = GetTrigger("verify_iap");
		if (trigger == null)
		{
			return 0;
		}
		return trigger.AsInt;
	}

	/// <summary>
	/// These properties re-read the config on every access. Missing keys give the defaults shown,
	/// for example 20 for HardModeStartLevel and 0.15 for DefaultEasyRate.
	/// </summary>
	public static int EasyModeStartLevel => GetTriggerOrDefault("easy_start_lvl", 1);

	public static int HardModeStartLevel => GetTriggerOrDefault("hard_start_lvl", 20);

	public static int EasyAfterFailCount => GetTriggerOrDefault("easy_after_fail", 3);

	public static int HardAfterWinCount => GetTriggerOrDefault("hard_after_win", 3);

	public static float DefaultEasyRate => GetTriggerOrDefault("default_easy_rate", 0.15f);

	public static float EasyRateInHardMode => GetTriggerOrDefault("easy_rate_in_hard", 0.4f);

	public static float HardRateInEasyMode => GetTriggerOrDefault("hard_rate_in_easy", 0.1f);

	public static int DockExtraInHardMode => GetTriggerOrDefault("dock_extra_in_hard", 0);

	public static int DockExtraInEasyMode => GetTriggerOrDefault("dock_extra_in_easy", 5);

	public static int GetInterstitialInterval()
	{
		// interstial holds an object whose interval field is read. Without that entry the interval
		// is 60 and the enable flag is 1.
		JSONNode trigger = GetTrigger("interstial");
		if (trigger != null)
		{
			return trigger["interval"].AsInt;
		}
		return 60;
	}

	public static int GetInterstitialIntervalEnable()
	{
		JSONNode trigger = GetTrigger("interstial");
		if (trigger != null)
		{
			return trigger["interval_enable"].AsInt;
		}
		return 1;
	}
}
