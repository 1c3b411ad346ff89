using UnityEngine.SceneManagement;

public class ApplicationStart : MonoSingleton<ApplicationStart>
{
	protected override void Awake()
	{
		base.Awake();
		Reg.EventDispatcher.AddEventListener<AppEvent<PayableUnit, string>>(EventName.PAYMENT_SUCCEED, OnPaymentSucceed);
		Reg.EventDispatcher.AddEventListener<AppEvent<PayableUnit, string>>(EventName.PAYMENT_FAILED, OnPaymentFailed);
	}

	private void OnDestroy()
	{
		Reg.EventDispatcher.RemoveEventListener<AppEvent<PayableUnit, string>>(EventName.PAYMENT_SUCCEED, OnPaymentSucceed);
		Reg.EventDispatcher.RemoveEventListener<AppEvent<PayableUnit, string>>(EventName.PAYMENT_FAILED, OnPaymentFailed);
	}

	private void OnPaymentSucceed(AppEvent<PayableUnit, string> evt)
	{
		PayableUnit item = evt.Value.Item1;
		Reg.PlatformAPI.ReportRealTimeEvent("sku_click", item.Price, "success");
	}

	private void OnPaymentFailed(AppEvent<PayableUnit, string> evt)
	{
		string item = evt.Value.Item2;
		PayableUnit item2 = evt.Value.Item1;
		if (!string.IsNullOrEmpty(item))
		{
			Reg.PlatformAPI.ShowToast(item);
		}
		Reg.PlatformAPI.ReportRealTimeEvent("sku_click", item2.Price, "failure");
	}
}
