using UnityEngine;

public static class RemoteAnalytics
{
	public static void OnLevelFinish(int level)
	{
		int fBLowLevelValue = GetFBLowLevelValue();
		int fBHighLevelValue = GetFBHighLevelValue();
		string recordLog = GetRecordLog("fb_lf", fBLowLevelValue.ToString());
		string recordLog2 = GetRecordLog("fb_lf", fBHighLevelValue.ToString());
		if (!IsRecordLog(recordLog) && IsLowLevelLogEnable() && level >= fBLowLevelValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_tutorial_completion");
			SetRecordLog(recordLog);
		}
		if (!IsRecordLog(recordLog2) && IsHighLevelLogEnable() && level >= fBHighLevelValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_content_view");
			SetRecordLog(recordLog2);
		}
		int adWordsLowLevelValue = GetAdWordsLowLevelValue();
		int adWordsHighLevelValue = GetAdWordsHighLevelValue();
		string recordLog3 = GetRecordLog("adw_lf", adWordsLowLevelValue.ToString());
		string recordLog4 = GetRecordLog("adw_lf", adWordsHighLevelValue.ToString());
		if (!IsRecordLog(recordLog3) && level >= adWordsLowLevelValue)
		{
			FirebaseAnalyticsUtil.SendEvent("Game_win__" + adWordsLowLevelValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog3);
		}
		if (!IsRecordLog(recordLog4) && level >= adWordsHighLevelValue)
		{
			FirebaseAnalyticsUtil.SendEvent("Game_win__" + adWordsHighLevelValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog4);
		}
	}

	public static void LogVideoAdShow()
	{
		int num = KVStorage.GetInt("free_coins_video_cnt");
		if (num > 5000)
		{
			return;
		}
		num++;
		int fBVideoAdValue = GetFBVideoAdValue();
		string recordLog = GetRecordLog("fb_vas", fBVideoAdValue.ToString());
		if (!IsRecordLog(recordLog) && IsVideoAdLogEnable() && num >= fBVideoAdValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_spent_credits");
			SetRecordLog(recordLog);
		}
		int adWordsVideoAdValue = GetAdWordsVideoAdValue();
		string recordLog2 = GetRecordLog("adw_vas", adWordsVideoAdValue.ToString());
		if (!IsRecordLog(recordLog2) && num >= adWordsVideoAdValue)
		{
			FirebaseAnalyticsUtil.SendEvent("free_coin_video_" + adWordsVideoAdValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog2);
		}
		KVStorage.SetInt("free_coins_video_cnt", num);
		KVStorage.Flush();
	}

	public static void LogCrownFinish(int collectStars)
	{
		int fBCrownFinishValue = GetFBCrownFinishValue();
		string recordLog = GetRecordLog("fb_cfv", fBCrownFinishValue.ToString());
		if (collectStars >= fBCrownFinishValue && !IsRecordLog(recordLog) && IsCrownFinishLogEnable())
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_add_to_cart");
			SetRecordLog(recordLog);
		}
		int adWordsCrownFinishValue = GetAdWordsCrownFinishValue();
		string recordLog2 = GetRecordLog("adw_cfv", adWordsCrownFinishValue.ToString());
		if (collectStars >= adWordsCrownFinishValue && !IsRecordLog(recordLog2))
		{
			FirebaseAnalyticsUtil.SendEvent("crown_quest_finish_" + adWordsCrownFinishValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog2);
		}
	}

	public static void LogMissionFinish()
	{
		int num = KVStorage.GetInt("mission_finish_cnt");
		if (num > 5000)
		{
			return;
		}
		num++;
		int fBMissionFinishValue = GetFBMissionFinishValue();
		string recordLog = GetRecordLog("fb_mfv", fBMissionFinishValue.ToString());
		if (!IsRecordLog(recordLog) && IsMissionFinishLogEnable() && num >= fBMissionFinishValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_add_to_wishlist");
			SetRecordLog(recordLog);
		}
		int adWordsMissionFinishValue = GetAdWordsMissionFinishValue();
		string recordLog2 = GetRecordLog("adw_mfv", adWordsMissionFinishValue.ToString());
		if (!IsRecordLog(recordLog2) && num >= adWordsMissionFinishValue)
		{
			FirebaseAnalyticsUtil.SendEvent("daily_quest_finish_" + adWordsMissionFinishValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog2);
		}
		KVStorage.SetInt("mission_finish_cnt", num);
		KVStorage.Flush();
	}

	public static void LogChestClick()
	{
		int num = KVStorage.GetInt("chest_click_cnt");
		if (num > 5000)
		{
			return;
		}
		num++;
		int fBChestClickValue = GetFBChestClickValue();
		string recordLog = GetRecordLog("fb_ccv", fBChestClickValue.ToString());
		if (!IsRecordLog(recordLog) && IsChestClickLogEnable() && num >= fBChestClickValue)
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_add_payment_info");
			SetRecordLog(recordLog);
		}
		int adWordsChestClickValue = GetAdWordsChestClickValue();
		string recordLog2 = GetRecordLog("adw_ccv", adWordsChestClickValue.ToString());
		if (!IsRecordLog(recordLog2) && num >= adWordsChestClickValue)
		{
			FirebaseAnalyticsUtil.SendEvent("reward_chest_click_" + adWordsChestClickValue, AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog2);
		}
		KVStorage.SetInt("chest_click_cnt", num);
		KVStorage.Flush();
	}

	public static void LogFBLogin()
	{
		string recordLog = GetRecordLog("fb_loginFB", "1");
		if (!IsRecordLog(recordLog) && IsFbLoginLogEnable())
		{
			Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_complete_registration");
			SetRecordLog(recordLog);
		}
		string recordLog2 = GetRecordLog("adw_loginFB", "1");
		if (!IsRecordLog(recordLog2))
		{
			FirebaseAnalyticsUtil.SendEvent("login_with_fb", AnalyticHelper.GetAccountInfo());
			SetRecordLog(recordLog2);
		}
	}

	public static void LogOpenShop(string source)
	{
	}

	private static bool IsLowLevelLogEnable()
	{
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_lfx_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_lfy_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_lfz_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_lfc_on");
	}

	private static bool IsHomeStartLogEnable()
	{
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_hsi_on");
	}

	private static bool IsVideoAdLogEnable()
	{
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_cvi_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_cqf_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_dqf_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_rcc_on");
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
		return Reg.PlatformAPI.IsFucEnableByRemoteKey("evt_fb_fbl_on");
	}

	private static int GetAdWordsOpenShopValue()
	{
		return Reg.PlatformAPI.GetValueByRemoteKey("evt_aw_spo", 2);
	}

	private static void SetRecordLog(string key)
	{
		KVStorage.SetBool(key, true);
		KVStorage.Flush();
	}

	private static bool IsRecordLog(string key)
	{
		return KVStorage.GetBool(key, false);
	}

	private static string GetRecordLog(string key1, string key2)
	{
		return key1 + "_" + key2;
	}
}
