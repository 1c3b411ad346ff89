using System;
using System.Collections.Generic;

namespace Game.Event
{
    /// <summary>
    /// 游戏内事件分发：每个事件一个委托链，触发时按参数类型调用
    /// </summary>
    public static class EventDispatcher
    {
        private static readonly Dictionary<GameEvent, Delegate> _events = new Dictionary<GameEvent, Delegate>();

        public static void AddEventListener(GameEvent evt, Action listener)
        {
            Add(evt, listener);
        }

        public static void AddEventListener<T>(GameEvent evt, Action<T> listener)
        {
            Add(evt, listener);
        }

        public static void AddEventListener<T1, T2>(GameEvent evt, Action<T1, T2> listener)
        {
            Add(evt, listener);
        }

        public static void RemoveEventListener(GameEvent evt, Action listener)
        {
            Remove(evt, listener);
        }

        public static void RemoveEventListener<T>(GameEvent evt, Action<T> listener)
        {
            Remove(evt, listener);
        }

        public static void RemoveEventListener<T1, T2>(GameEvent evt, Action<T1, T2> listener)
        {
            Remove(evt, listener);
        }

        public static void TriggerEvent(GameEvent evt)
        {
            var listener = Get(evt) as Action;
            if (listener != null) listener();
        }

        public static void TriggerEvent<T>(GameEvent evt, T arg)
        {
            var listener = Get(evt) as Action<T>;
            if (listener != null) listener(arg);
        }

        public static void TriggerEvent<T1, T2>(GameEvent evt, T1 arg1, T2 arg2)
        {
            var listener = Get(evt) as Action<T1, T2>;
            if (listener != null) listener(arg1, arg2);
        }

        private static void Add(GameEvent evt, Delegate listener)
        {
            _events[evt] = Delegate.Combine(Get(evt), listener);
        }

        private static void Remove(GameEvent evt, Delegate listener)
        {
            _events[evt] = Delegate.Remove(Get(evt), listener);
        }

        private static Delegate Get(GameEvent evt)
        {
            Delegate listener;
            _events.TryGetValue(evt, out listener);
            return listener;
        }
    }
}
