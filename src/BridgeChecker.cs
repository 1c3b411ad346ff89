using UnityEngine;

public class BridgeChecker : MonoSingleton<BridgeChecker>
{
	public const string LAUNCHER_KEYWORD = "launcher_keyword";

	private void OnStart()
	{
		if (!KVStorage.HasKey("launcher_keyword"))
		{
			string referKeyword = Reg.PlatformAPI.GetReferKeyword();
			if (!string.IsNullOrEmpty(referKeyword))
			{
				KVStorage.SetString("launcher_keyword", referKeyword);
				KVStorage.Flush();
			}
		}
	}

	public string GetKeyWord()
	{
		if (!KVStorage.HasKey("launcher_keyword"))
		{
			string referKeyword = Reg.PlatformAPI.GetReferKeyword();
			if (!string.IsNullOrEmpty(referKeyword))
			{
				KVStorage.SetString("launcher_keyword", referKeyword);
				KVStorage.Flush();
				return referKeyword;
			}
		}
		else
		{
			return KVStorage.GetString("launcher_keyword");
		}
		return string.Empty;
	}

	public void OnReUpdate()
	{
		Reg.PlatformAPI.GetConfigString(true);
	}

	public void OnReferKeyword(string keyword)
	{
		KVStorage.SetString("launcher_keyword", keyword);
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
