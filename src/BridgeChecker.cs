/*
 * Keeps the launch referral keyword in KVStorage under launcher_keyword. It fills the value from
 * the platform once, lets native callbacks overwrite it, and relays config and user-group
 * refreshes.
 */
using UnityEngine;

public class BridgeChecker : MonoSingleton<BridgeChecker>
{
	public const string LAUNCHER_KEYWORD = "launcher_keyword";

	private void OnStart()
	{
		if (!KVStorage.HasKey(LAUNCHER_KEYWORD))
		{
			string referKeyword = Reg.PlatformAPI.GetReferKeyword();
			if (!string.IsNullOrEmpty(referKeyword))
			{
				KVStorage.SetString(LAUNCHER_KEYWORD, referKeyword);
				KVStorage.Flush();
			}
		}
	}

	/// <summary>
	/// A stored keyword wins, even an empty one. Otherwise the platform value is fetched, saved and
	/// returned if it is non-empty, and string.Empty is returned if not.
	/// </summary>
	public string GetKeyWord()
	{
		if (!KVStorage.HasKey(LAUNCHER_KEYWORD))
		{
			string referKeyword = Reg.PlatformAPI.GetReferKeyword();
			if (!string.IsNullOrEmpty(referKeyword))
			{
				KVStorage.SetString(LAUNCHER_KEYWORD, referKeyword);
				KVStorage.Flush();
				return referKeyword;
			}
		}
		else
		{
			return KVStorage.GetString(LAUNCHER_KEYWORD);
		}
		return string.Empty;
	}

	public void OnReUpdate()
	{
		// Forces the platform to refetch its config; the returned string is discarded.
		Reg.PlatformAPI.GetConfigString(true);
	}

	public void OnReferKeyword(string keyword)
	{
		// Overwrites unconditionally, replacing any keyword that was already stored.
		KVStorage.SetString(LAUNCHER_KEYWORD, keyword);
		KVStorage.Flush();
	}

	public void OnHomeConfigRefresh(string config)
	{
	}

	public void OnUserGroupUpdate(string config)
	{
		TestHelper.OnUserGroupUpdate(config);
	}
}
