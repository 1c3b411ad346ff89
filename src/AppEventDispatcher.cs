using System;
using System.Collections.Generic;

/// <summary>
/// Listeners are kept per event type. A listener gets an event only when it is of the listener's
/// event class, and listeners added or removed while dispatching take effect at the next dispatch.
/// </summary>
public class AppEventDispatcher
{
	private readonly Dictionary<string, List<KeyValuePair<Delegate, Action<AppEvent>>>> listeners =
		new Dictionary<string, List<KeyValuePair<Delegate, Action<AppEvent>>>>();

	public void AddEventListener<T>(string type, Action<T> listener) where T : AppEvent
	{
		if (!listeners.ContainsKey(type))
		{
			listeners.Add(type, new List<KeyValuePair<Delegate, Action<AppEvent>>>());
		}
		listeners[type].Add(new KeyValuePair<Delegate, Action<AppEvent>>(listener, evt =>
		{
			if (evt is T) listener((T)evt);
		}));
	}

	public void RemoveEventListener<T>(string type, Action<T> listener) where T : AppEvent
	{
		List<KeyValuePair<Delegate, Action<AppEvent>>> list;
		if (listeners.TryGetValue(type, out list))
		{
			int index = list.FindIndex(pair => pair.Key.Equals(listener));
			if (index >= 0) list.RemoveAt(index);
		}
	}

	public void DispatchEvent(string type)
	{
		DispatchEvent(new AppEvent(type));
	}

	public void DispatchEvent(AppEvent evt)
	{
		List<KeyValuePair<Delegate, Action<AppEvent>>> list;
		if (listeners.TryGetValue(evt.type, out list))
		{
			foreach (var pair in list.ToArray())
			{
				pair.Value(evt);
			}
		}
	}
}
