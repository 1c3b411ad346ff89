/*
 * Fires one-time analytics milestones when game progress crosses thresholds read from remote
 * config. Each milestone has an fb_ path that calls RecordFbAppEvent behind a remote on-switch,
 * and an adw_ path that calls FirebaseAnalyticsUtil.SendEvent with no switch. Each path has its
 * own threshold. A milestone is marked done by a KVStorage flag whose key joins a prefix and the
 * threshold, so a remotely changed threshold creates a new key and can fire again. The video,
 * mission and chest-click counters live in KVStorage and are flushed on each call.
 */
using UnityEngine;

public static class RemoteAnalytics
{
	public static void OnLevelFinish(int level)
	{
		int fbLowLevelValue = GetFBLowLevelValue();
		int fbHighLevelValue = GetFBHighLevelValue();
		// Low and high share the fb_lf prefix and differ only by threshold. With defaults 75 and
		// 300, the flags are fb_lf_75 and fb_lf_300.
		string fbLowLevelRecordLog = GetRecordLog("fb_lf", fbLowLevelValue.ToString());
		string fbHighLevelRecordLog = GetRecordLog("fb_lf", fbHighLevelValue.ToString());
		// The test is >=, so skipping past a threshold still fires it. Finishing level 80 against
		// a threshold of 75 fires the low event once and sets its flag.
		if (!IsRecordLog(fbLowLevelRecordLog) && IsLowLevelLogEnable() && level >= fbLowLevelValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_tutorial_completion");
			SetRecordLog(fbLowLevelRecordLog);
		}
		if (!IsRecordLog(fbHighLevelRecordLog) && IsHighLevelLogEnable() && level >= fbHighLevelValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_content_view");
			SetRecordLog(fbHighLevelRecordLog);
		}
		int adWordsLowLevelValue = GetAdWordsLowLevelValue();
		int adWordsHighLevelValue = GetAdWordsHighLevelValue();
		string adWordsLowLevelRecordLog = GetRecordLog("adw_lf", adWordsLowLevelValue.ToString());
		string adWordsHighLevelRecordLog = GetRecordLog("adw_lf", adWordsHighLevelValue.ToString());
		// adw_ milestones ignore remote switches and fire whenever the level reaches the threshold
		// and the flag is unset.
		if (!IsRecordLog(adWordsLowLevelRecordLog) && level >= adWordsLowLevelValue)
		{
			// The event name carries the threshold, so the default low value gives Game_win__75.
			FirebaseAnalyticsUtil.SendEvent("Game_win__" + adWordsLowLevelValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsLowLevelRecordLog);
		}
		if (!IsRecordLog(adWordsHighLevelRecordLog) && level >= adWordsHighLevelValue)
		{
			FirebaseAnalyticsUtil.SendEvent("Game_win__" + adWordsHighLevelValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsHighLevelRecordLog);
		}
	}

	public static void LogVideoAdShow()
	{
		int videoCount = KVStorage.GetInt("free_coins_video_cnt");
		// Above 5000 the method returns early. The stored count then never grows, and no milestone
		// is checked.
		if (videoCount > 5000)
		{
			return;
		}
		// The increment comes before the threshold tests, so the show being logged counts. A
		// stored 13 becomes 14 and meets the default threshold of 14.
		videoCount++;
		int fbVideoAdValue = GetFBVideoAdValue();
		string fbVideoAdRecordLog = GetRecordLog("fb_vas", fbVideoAdValue.ToString());
		if (!IsRecordLog(fbVideoAdRecordLog) && IsVideoAdLogEnable() && videoCount >= fbVideoAdValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_spent_credits");
			SetRecordLog(fbVideoAdRecordLog);
		}
		int adWordsVideoAdValue = GetAdWordsVideoAdValue();
		string adWordsVideoAdRecordLog = GetRecordLog("adw_vas", adWordsVideoAdValue.ToString());
		if (!IsRecordLog(adWordsVideoAdRecordLog) && videoCount >= adWordsVideoAdValue)
		{
			FirebaseAnalyticsUtil.SendEvent("free_coin_video_" + adWordsVideoAdValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsVideoAdRecordLog);
		}
		// The count is saved after the events fire, and only on calls that pass the cap check.
		KVStorage.SetInt("free_coins_video_cnt", videoCount);
		KVStorage.Flush();
	}

	public static void LogCrownFinish(int collectStars)
	{
		int fbCrownFinishValue = GetFBCrownFinishValue();
		string fbCrownFinishRecordLog = GetRecordLog("fb_cfv", fbCrownFinishValue.ToString());
		// collectStars is a total supplied by the caller, not a stored counter, so nothing is
		// incremented or saved here.
		if (collectStars >= fbCrownFinishValue && !IsRecordLog(fbCrownFinishRecordLog) && IsCrownFinishLogEnable())
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_add_to_cart");
			SetRecordLog(fbCrownFinishRecordLog);
		}
		int adWordsCrownFinishValue = GetAdWordsCrownFinishValue();
		string adWordsCrownFinishRecordLog = GetRecordLog("adw_cfv", adWordsCrownFinishValue.ToString());
		if (collectStars >= adWordsCrownFinishValue && !IsRecordLog(adWordsCrownFinishRecordLog))
		{
			FirebaseAnalyticsUtil.SendEvent("crown_quest_finish_" + adWordsCrownFinishValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsCrownFinishRecordLog);
		}
	}

	public static void LogMissionFinish()
	{
		int missionFinishCount = KVStorage.GetInt("mission_finish_cnt");
		if (missionFinishCount > 5000)
		{
			return;
		}
		// With the fallback threshold of 1, the first mission finish fires both milestones.
		missionFinishCount++;
		int fbMissionFinishValue = GetFBMissionFinishValue();
		string fbMissionFinishRecordLog = GetRecordLog("fb_mfv", fbMissionFinishValue.ToString());
		if (!IsRecordLog(fbMissionFinishRecordLog) && IsMissionFinishLogEnable() && missionFinishCount >= fbMissionFinishValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_add_to_wishlist");
			SetRecordLog(fbMissionFinishRecordLog);
		}
		int adWordsMissionFinishValue = GetAdWordsMissionFinishValue();
		string adWordsMissionFinishRecordLog = GetRecordLog("adw_mfv", adWordsMissionFinishValue.ToString());
		if (!IsRecordLog(adWordsMissionFinishRecordLog) && missionFinishCount >= adWordsMissionFinishValue)
		{
			FirebaseAnalyticsUtil.SendEvent("daily_quest_finish_" + adWordsMissionFinishValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsMissionFinishRecordLog);
		}
		KVStorage.SetInt("mission_finish_cnt", missionFinishCount);
		KVStorage.Flush();
	}

	public static void LogChestClick()
	{
		int chestClickCount = KVStorage.GetInt("chest_click_cnt");
		if (chestClickCount > 5000)
		{
			return;
		}
		// With the fallback threshold of 2, the second chest click fires both milestones.
		chestClickCount++;
		int fbChestClickValue = GetFBChestClickValue();
		string fbChestClickRecordLog = GetRecordLog("fb_ccv", fbChestClickValue.ToString());
		if (!IsRecordLog(fbChestClickRecordLog) && IsChestClickLogEnable() && chestClickCount >= fbChestClickValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_add_payment_info");
			SetRecordLog(fbChestClickRecordLog);
		}
		int adWordsChestClickValue = GetAdWordsChestClickValue();
		string adWordsChestClickRecordLog = GetRecordLog("adw_ccv", adWordsChestClickValue.ToString());
		if (!IsRecordLog(adWordsChestClickRecordLog) && chestClickCount >= adWordsChestClickValue)
		{
			FirebaseAnalyticsUtil.SendEvent("reward_chest_click_" + adWordsChestClickValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsChestClickRecordLog);
		}
		KVStorage.SetInt("chest_click_cnt", chestClickCount);
		KVStorage.Flush();
	}

	public static void LogFBLogin()
	{
		// Login flags use the fixed suffix "1", so each login event fires at most once while its
		// flag is stored.
		string fbLoginRecordLog = GetRecordLog("fb_loginFB", "1");
		if (!IsRecordLog(fbLoginRecordLog) && IsFbLoginLogEnable())
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_complete_registration");
			SetRecordLog(fbLoginRecordLog);
		}
		string adWordsLoginRecordLog = GetRecordLog("adw_loginFB", "1");
		if (!IsRecordLog(adWordsLoginRecordLog))
		{
			FirebaseAnalyticsUtil.SendEvent("login_with_fb", AnalyticHelper.GetAccountInfo());
			SetRecordLog(adWordsLoginRecordLog);
		}
	}

	public static void LogOpenShop(string source)
	{
	}

	/// <summary>
	/// Remote switches gate only the fb_ events. Each threshold getter passes a hard-coded default,
	/// which applies only when the platform cannot read remote config.
	/// </summary>
	private static bool IsLowLevelLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_lfx_on");
	}

	private static int GetFBLowLevelValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_lfx", 75);
	}

	private static int GetAdWordsLowLevelValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_lfx", 75);
	}

	private static bool IsMidLevelLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_lfy_on");
	}

	private static int GetFBMidLevelValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_lfy", 150);
	}

	private static int GetAdWordsMidLevelValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_lfy", 150);
	}

	private static bool IsHighLevelLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_lfz_on");
	}

	private static int GetFBHighLevelValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_lfz", 300);
	}

	private static int GetAdWordsHighLevelValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_lfz", 300);
	}

	private static bool IsLevelFinishLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_lfc_on");
	}

	private static bool IsHomeStartLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_hsi_on");
	}

	private static bool IsVideoAdLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_cvi_on");
	}

	private static int GetFBVideoAdValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_cvi", 14);
	}

	private static int GetAdWordsVideoAdValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_cvi", 14);
	}

	private static bool IsCrownFinishLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_cqf_on");
	}

	private static int GetFBCrownFinishValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_cqf", 40);
	}

	private static int GetAdWordsCrownFinishValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_cqf", 40);
	}

	private static bool IsMissionFinishLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_dqf_on");
	}

	private static int GetFBMissionFinishValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_dqf", 1);
	}

	private static int GetAdWordsMissionFinishValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_dqf", 1);
	}

	private static bool IsChestClickLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_rcc_on");
	}

	private static int GetFBChestClickValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_fb_rcc", 2);
	}

	private static int GetAdWordsChestClickValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_rcc", 2);
	}

	private static bool IsFbLoginLogEnable()
	{
		return Reg.PlatformAPI.IsFuncEnableByRemoteKey("evt_fb_fbl_on");
	}

	private static int GetAdWordsOpenShopValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_spo", 2);
	}

	private static void SetRecordLog(string key)
	{
		// The flag is flushed at once, so a fired milestone stays recorded across restarts.
		KVStorage.SetBool(key, true);
		KVStorage.Flush();
	}

	private static bool IsRecordLog(string key)
	{
		// A missing key reads as false, so a milestone that has never fired is eligible.
		return KVStorage.GetBool(key, false);
	}

	private static string GetRecordLog(string key1, string key2)
	{
		// Joins the two parts with an underscore, for example ("adw_vas", "14") gives
		// "adw_vas_14".
		return key1 + "_" + key2;
	}
}
