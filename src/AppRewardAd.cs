/*
 * Wraps one rewarded-video slot identified by a view id. The constructor derives the slot's event
 * names, and RegisterCallbacks connects the bridge's per-id callbacks to the settable actions. The
 * other methods forward load, show and status queries to AndroidAdBridge.Instance for that id. Any
 * action may be left null, because each callback checks before invoking it.
 */
using UnityEngine;
using System;
using Foundation;

public class AppRewardAd
{
    public Action OnVideoLoaded { get; set; }
    public Action OnVideoRewarded { get; set; }
    public Action OnVideoClosed { get; set; }
    public Action OnVideoClicked { get; set; }
    public Action OnVideoFailure { get; set; }

    public int ViewId { get; private set; }

    public string EventLoaded { get; private set; }
    public string EventRewarded { get; private set; }
    public string EventClosed { get; private set; }
    public string EventClicked { get; private set; }

    public AppRewardAd(int viewId)
    {
        ViewId = viewId;

        // These names come from the same EventName functions that VideoController.AddEventListener
        // uses, so listeners registered by id match what this slot dispatches.
        EventLoaded = EventName.VideoLoadedEventName(viewId);
        EventRewarded = EventName.VideoRewardedEventName(viewId);
        EventClosed = EventName.VideoClosedEventName(viewId);
        EventClicked = EventName.VideoClickedEventName(viewId);
    }

    public void RegisterCallbacks(AndroidAdBridge adBridge)
    {
        adBridge.RegisterAdLoaded(ViewId, ()=> {
            if (OnVideoLoaded != null) OnVideoLoaded();
        });
         
        adBridge.RegisterAdRewarded(ViewId, () => {
            if(OnVideoRewarded != null) OnVideoRewarded();
        });
        
        adBridge.RegisterAdClicked(ViewId, () => {
            if (OnVideoClicked != null) OnVideoClicked();
        });
        
        adBridge.RegisterAdFailure(ViewId, () => {
            if (OnVideoFailure != null) OnVideoFailure();
        });
        
        adBridge.RegisterAdClosed(ViewId, () =>
        {
            if (OnVideoClosed != null) OnVideoClosed();

            // After the closed action runs, the slot reloads only when the bridge reports
            // reload-on-close for this id, and the reload goes through the bridge given to
            // RegisterCallbacks.
            if (AndroidAdBridge.Instance.IsLoadAdOnVideoClose(ViewId))
            {
                adBridge.LoadAd(ViewId);
            }
        });
    }
    public void LoadAd()
    {
        AndroidAdBridge.Instance.LoadAd(ViewId);
    }

    public bool IsLoaded()
    {
        return AndroidAdBridge.Instance.IsAdLoaded(ViewId);
    }

    public bool IsLoadedWhenShow()
    {
        return AndroidAdBridge.Instance.IsAdLoadedWhenShow(ViewId);
    }

    public void ShowAd()
    {
        AndroidAdBridge.Instance.ShowAd(ViewId);
    }
}
