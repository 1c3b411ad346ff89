/// <summary>
/// 平台接口，由AndroidAPI实现
/// </summary>
public interface IPlatformAPI
{
	void Initialize();

	string GetReferKeyword();

	void ShowToast(string message);

	void MakePurchase(string sku);

	string GetConfigString(bool force);

	void ReportRealTimeEvent(string category, object action, string label);

	bool IsUserBehaviorLogEnable();

	void ReportEventByFireBase(string eventName, string paramsJson);

	void RecordFbAppEvent(string name);

	void RecordFbAppEvent(string name, string valueToSumString, string paramsString);

	void RecordPurchaseSuccess(string valueToSumString);

	bool IsFuncEnableByRemoteKey(string key);

	int GetValueByRemoteKey(string key, int defaultValue);

	int GetAdLimitTestType();

	int GetAdLimitCount();

	int GetAdLimitTime();

	int GetIAPGuideTestType();

	int GetPurchasedGuideTestType();

	string GetTestConfig();

	string GetTestGroup();

	void SyncTime();

	void PrintLog(string msg);

	string GetLaunchUrlString();

	bool TryVerifyGiftCode(string giftCode);
}
