/*
 * Singleton that listens for payment results on the global dispatcher. It reports each result as
 * an sku_click real-time event with the unit's price and a success or failure label, and on
 * failure it also toasts any non-empty message.
 */
using UnityEngine.SceneManagement;

public class ApplicationStart : MonoSingleton<ApplicationStart>
{
	protected override void Awake()
	{
		base.Awake();
		// Listeners are added after base.Awake and removed in OnDestroy with the same handler
		// references, so every registration has a matching removal.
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
		PayableUnit unit = evt.Value.Item1;
		Reg.PlatformAPI.ReportRealTimeEvent("sku_click", unit.Price, "success");
	}

	private void OnPaymentFailed(AppEvent<PayableUnit, string> evt)
	{
		string msg = evt.Value.Item2;
		PayableUnit unit = evt.Value.Item1;
		if (!string.IsNullOrEmpty(msg))
		{
			Reg.PlatformAPI.ShowToast(msg);
		}
		Reg.PlatformAPI.ReportRealTimeEvent("sku_click", unit.Price, "failure");
	}
}
