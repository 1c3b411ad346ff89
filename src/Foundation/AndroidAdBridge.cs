using System;
using System.Collections.Generic;
using UnityEngine;

namespace Foundation
{
    /// <summary>
    /// Bridge to the Android side's adbridge.UnityAdBridge. One callback is kept per view id and
    /// kind, and a new registration replaces the old. The Android side sends OnAdLoaded, OnAdRewarded,
    /// OnAdClicked, OnAdFailure and OnAdClosed with the view id to this object, which outlives scene
    /// changes.
    /// </summary>
    public class AndroidAdBridge : MonoSingleton<AndroidAdBridge>
    {
        private readonly Dictionary<string, Action> callbacks = new Dictionary<string, Action>();

        private AndroidJavaClass adBridgeClass;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
            adBridgeClass = new AndroidJavaClass(AndroidAPI.GetJavaClassName("adbridge.UnityAdBridge"));
        }

        public void RegisterAdLoaded(int viewId, Action callback)
        {
            callbacks["OnAdLoaded" + viewId] = callback;
        }

        public void RegisterAdRewarded(int viewId, Action callback)
        {
            callbacks["OnAdRewarded" + viewId] = callback;
        }

        public void RegisterAdClicked(int viewId, Action callback)
        {
            callbacks["OnAdClicked" + viewId] = callback;
        }

        public void RegisterAdFailure(int viewId, Action callback)
        {
            callbacks["OnAdFailure" + viewId] = callback;
        }

        public void RegisterAdClosed(int viewId, Action callback)
        {
            callbacks["OnAdClosed" + viewId] = callback;
        }

        public void LoadAd(int viewId)
        {
            adBridgeClass.CallStatic("loadAd", viewId);
        }

        public void ShowAd(int viewId)
        {
            adBridgeClass.CallStatic("showAd", viewId);
        }

        public bool IsAdLoaded(int viewId)
        {
            return adBridgeClass.CallStatic<bool>("isAdLoaded", viewId);
        }

        public bool IsAdLoadedWhenShow(int viewId)
        {
            return adBridgeClass.CallStatic<bool>("isAdLoadedWhenShow", viewId);
        }

        public bool IsLoadAdOnVideoClose(int viewId)
        {
            return adBridgeClass.CallStatic<bool>("isLoadAdOnVideoClose", viewId);
        }

        private void OnAdLoaded(string viewId)
        {
            Callback("OnAdLoaded" + viewId);
        }

        private void OnAdRewarded(string viewId)
        {
            Callback("OnAdRewarded" + viewId);
        }

        private void OnAdClicked(string viewId)
        {
            Callback("OnAdClicked" + viewId);
        }

        private void OnAdFailure(string viewId)
        {
            Callback("OnAdFailure" + viewId);
        }

        private void OnAdClosed(string viewId)
        {
            Callback("OnAdClosed" + viewId);
        }

        private void Callback(string key)
        {
            Action callback;
            if (callbacks.TryGetValue(key, out callback))
            {
                callback();
            }
        }
    }
}
