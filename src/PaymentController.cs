/*
 * Tracks one pending purchase and turns platform purchase callbacks into app events. GotoPayment
 * stores the unit and asks Reg.PlatformAPI to buy its SKU, and a PAYMENT_RETRY event repeats that
 * request for the same unit. PaymentSuccess and PaymentFailure accept a message only when it names
 * the pending SKU. They then clear the pending unit, dispatch PAYMENT_SUCCEED or PAYMENT_FAILED,
 * and record analytics.
 */
using RedefineDef;
using UnityEngine;

public class PaymentController : MonoSingleton<PaymentController>
{
    PayableUnit? currentPayableUnit;

    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake and removed in OnDestroy, so a destroyed controller receives no
        // retries.
        Reg.EventDispatcher.AddEventListener<AppEvent>(EventName.PAYMENT_RETRY, OnPaymentRetry);
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(EventName.PAYMENT_RETRY, OnPaymentRetry);
    }

    public void GotoPayment(PayableUnit unit)
    {
        currentPayableUnit = unit;
        DoPaymentAction();
    }
    void DoPaymentAction()
    {
        if (currentPayableUnit != null)
        {
            var unit = currentPayableUnit.Value;
            Reg.PlatformAPI.MakePurchase(unit.Sku);
        }
    }

    public void PaymentSuccess(string msg)
    {
        // A "no_ads" message is dropped unless the pending SKU is exactly "no_ads"; every other
        // message goes on to the case-insensitive match below.
        if (msg == "no_ads" && (currentPayableUnit == null || !currentPayableUnit.Value.Sku.Equals(msg)))
        {
            return;
        }
        
        if (currentPayableUnit != null)
        {
            if (string.Equals(msg, currentPayableUnit.Value.Sku, System.StringComparison.OrdinalIgnoreCase))
            {
                var unit = currentPayableUnit.Value;
                // The pending unit is cleared before dispatching, so a listener that raises
                // PAYMENT_RETRY finds nothing pending and DoPaymentAction does nothing. The event
                // is an AppEvent<PayableUnit, string>, with the unit in Value.Item1 and the
                // message in Value.Item2.
                currentPayableUnit = null;
                Reg.EventDispatcher.DispatchEventWith(EventName.PAYMENT_SUCCEED, unit, msg);
                TestHelper.RecordPurchasedAction(unit.Sku);
                IapStrategy.SetPurchased();

                Reg.PlatformAPI.RecordPurchaseSuccess(getUSDPriceString(unit.Sku));

                FirebaseAnalyticsUtil.recordUserBehavior("Purchase_success", null, null);
            }
        }
    }


    public void PaymentFailure(string msg)
    {
        if (currentPayableUnit != null)
        {
            if (string.Equals(msg, currentPayableUnit.Value.Sku, System.StringComparison.OrdinalIgnoreCase))
            {
                var unit = currentPayableUnit.Value;
                currentPayableUnit = null;
                Reg.EventDispatcher.DispatchEventWith(EventName.PAYMENT_FAILED, unit, msg);

                FirebaseAnalyticsUtil.SendEvent("purchase_cancel",
                    new SimpleJSON.JSONObject
                    {
                        ["currency"] = "USD", ["price"] = getUSDPriceString(unit.Sku)
                    }.ToString());

                Reg.PlatformAPI.RecordFbAppEvent("fb_mobile_purchase_failed", getUSDPriceString(unit.Sku), new SimpleJSON.JSONObject{
                    ["fb_currency"] = "USD",
                }.ToString());

                FirebaseAnalyticsUtil.recordUserBehavior("Purchase_failure", null, null);
            }
        }
    }

    void OnPaymentRetry(AppEvent data)
    {
        //retry purchase
        DoPaymentAction();
    }

    public string getUSDPriceString(string sku)
    {
        string priceString = null;
        // Only "coin_2" has a price, "1.99"; every other SKU gets null.
        if (string.Equals(sku, "coin_2"))
        {
            priceString = "1.99";
        }
        return priceString;
    }
}
