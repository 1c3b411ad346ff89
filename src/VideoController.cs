/*
 * Owns one AppRewardAd per AdViewId value, all created in the static constructor, and routes their
 * callbacks into Reg.EventDispatcher events. Setup gives each slot its dispatching actions and
 * bridge callbacks. Callers then show or load ads by id and subscribe to the per-id events through
 * AddEventListener.
 */
using System;
using System.Collections.Generic;
using Foundation;

public class VideoController
{
    public static List<AppRewardAd> ads = new List<AppRewardAd>();

    public static VideoController Instance { get; private set; }

    static VideoController()
    {
        Instance = new VideoController();

        // Each enum value becomes a view id, so GetRewardAd can find a slot for every AdViewId
        // member.
        foreach (int viewId in Enum.GetValues(typeof(AdViewId)))
        {
            ads.Add(new AppRewardAd(viewId));

        }
    }
    public void Setup(AndroidAdBridge adBridge)
    {
        for(int i = 0; i < ads.Count; i++)
        {
            var adView = ads[i];
            // Init runs before RegisterCallbacks so the actions are in place when the bridge
            // invokes them. OnVideoFailure is not assigned here, so a failure dispatches no event.
            Init(adView);
            adView.RegisterCallbacks(adBridge);
        }
    }

    public bool TryLookVideo(int adViewId)
    {
        return TryLookVideo(GetRewardAd(adViewId));
    }

    /// <summary>
    /// Returns true only when the slot reports loaded at show time and ShowAd has been called; a
    /// null slot from an unknown id gives false.
    /// </summary>
    public bool TryLookVideo(AppRewardAd instance)
    {
        bool isLook = false;
        if (IsLoaded(instance))
        {
            isLook = true;
            instance.ShowAd();
        }

        return isLook;
    }

    public bool IsLoaded(int adViewId)
    {
        return IsLoaded(GetRewardAd(adViewId));
    }

    public bool IsLoaded(AppRewardAd instance)
    {
        bool isLoad = false;
        if (instance != null)
        {
            isLoad = instance.IsLoadedWhenShow();
        }

        return isLoad;
    }

    public void LoadAd(int adViewId)
    {
        LoadAd(GetRewardAd(adViewId));
    }

    public void LoadAd(AppRewardAd instance)
    {
        if (instance != null)
        {
            instance.LoadAd();
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < ads.Count; i++)
        {
            Destroy(ads[i]);
        }
        // The actions are cleared before the list is emptied, so bridge callbacks registered
        // earlier now invoke nothing.
        ads.Clear();
    }

    void Init(AppRewardAd obj)
    {
        obj.OnVideoLoaded = () =>
        {
            Reg.EventDispatcher.DispatchEvent(obj.EventLoaded);
        };

        obj.OnVideoRewarded = () =>
        {
            // The rewarded event carries an empty string payload, which is why AddEventListener
            // takes an AppEvent<string> handler for it.
            Reg.EventDispatcher.DispatchEventWith(obj.EventRewarded, "");
        };
        
        obj.OnVideoClosed = () =>
        {
            Reg.EventDispatcher.DispatchEvent(obj.EventClosed);
        };

        obj.OnVideoClicked = () =>
        {
            Reg.EventDispatcher.DispatchEvent(obj.EventClicked);
        };
    }

    void Destroy(AppRewardAd obj)
    {
        obj.OnVideoLoaded = null;
        obj.OnVideoRewarded = null;
        obj.OnVideoClosed = null;
        obj.OnVideoClicked = null;
    }

    public AppRewardAd GetRewardAd(int adViewId)
    {
        // Returns null when no slot has this id. Every int overload passes that null on, which
        // counts as not loaded or does nothing.
        return ads.Find(x => x.ViewId == adViewId);
    }

    public void AddEventListener(int adViewId,
        Action<AppEvent> OnVideoLoaded,
        Action<AppEvent<string>> OnVideoRewarded,
        Action<AppEvent> OnVideoClosed)
    {
        Reg.EventDispatcher.AddEventListener(EventName.VideoLoadedEventName(adViewId), OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener(EventName.VideoRewardedEventName(adViewId), OnVideoRewarded);
        Reg.EventDispatcher.AddEventListener(EventName.VideoClosedEventName(adViewId), OnVideoClosed);
    }

    public void RemoveEventListener(int adViewId,
        Action<AppEvent> OnVideoLoaded,
        Action<AppEvent<string>> OnVideoRewarded,
        Action<AppEvent> OnVideoClosed)
    {
        Reg.EventDispatcher.RemoveEventListener(EventName.VideoLoadedEventName(adViewId), OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener(EventName.VideoRewardedEventName(adViewId), OnVideoRewarded);
        Reg.EventDispatcher.RemoveEventListener(EventName.VideoClosedEventName(adViewId), OnVideoClosed);
    }
}
