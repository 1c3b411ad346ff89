/*
 * Builds the matching payload event and hands it to the dispatcher in one call, so callers never
 * construct AppEvent subclasses themselves. Overload resolution picks the class: an array argument
 * goes to AppArrayEvent and a List<T> argument to AppListEvent. Any other single value goes to
 * AppEvent<T>, and two to five values go to the AppEvent variants that bundle them in a
 * MultiValue.
 */
using System.Collections.Generic;

public static class EventDispatcherExtension
{
	public static void DispatchEventWith<T>(this AppEventDispatcher eventDispatcher, string type, T data)
	{
		eventDispatcher.DispatchEvent(new AppEvent<T>(type, data));
	}

	/// <summary>
	/// C# treats T[] as more specific than T, so this overload wins for array arguments: passing an
	/// int[] yields an AppArrayEvent&lt;int&gt;, not an AppEvent&lt;int[]&gt;.
	/// </summary>
	public static void DispatchEventWith<T>(this AppEventDispatcher eventDispatcher, string type, T[] data)
	{
		eventDispatcher.DispatchEvent(new AppArrayEvent<T>(type, data));
	}

	public static void DispatchEventWith<T>(this AppEventDispatcher eventDispatcher, string type, List<T> data)
	{
		eventDispatcher.DispatchEvent(new AppListEvent<T>(type, data));
	}
	

	public static void DispatchEventWith<T1, T2>(this AppEventDispatcher eventDispatcher, string type, T1 item1, T2 item2)
	{
		eventDispatcher.DispatchEvent(new AppEvent<T1, T2>(type, item1, item2));
	}

	public static void DispatchEventWith<T1, T2, T3>(this AppEventDispatcher eventDispatcher, string type, T1 item1, T2 item2, T3 item3)
	{
		eventDispatcher.DispatchEvent(new AppEvent<T1, T2, T3>(type, item1, item2, item3));
	}

	public static void DispatchEventWith<T1, T2, T3, T4>(this AppEventDispatcher eventDispatcher, string type, T1 item1, T2 item2, T3 item3, T4 item4)
	{
		eventDispatcher.DispatchEvent(new AppEvent<T1, T2, T3, T4>(type, item1, item2, item3, item4));
	}

	public static void DispatchEventWith<T1, T2, T3, T4, T5>(this AppEventDispatcher eventDispatcher, string type, T1 item1, T2 item2, T3 item3, T4 item4, T5 item5)
	{
		eventDispatcher.DispatchEvent(new AppEvent<T1, T2, T3, T4, T5>(type, item1, item2, item3, item4, item5));
	}
}
