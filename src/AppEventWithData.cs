/*
 * Wraps a payload into events derived from AppEvent, so one dispatcher can carry typed data: a
 * single value, an array, a list, or two to five values bundled into a MultiValue. Each class
 * passes the event type string to the AppEvent base and stores its payload once in its
 * constructor, and the protected setters let only subclasses change it later. A listener must cast
 * to the class that matches the dispatch call, because each payload shape is a separate class.
 */
using UnityEngine;

public class AppEvent<T> : AppEvent
{
    public T data { get; protected set; }
    /// <summary>
    /// Omitting data stores default(T), which is null for reference types and zero for numbers.
    /// </summary>
    public AppEvent(string type, T data = default(T)) : base(type)
    {
        this.data = data;
    }
}

public class AppArrayEvent<T> : AppEvent
{
	public T[] data
	{
		get;
		protected set;
	}

	public AppArrayEvent(string type, T[] data = null) : base(type) 
	{
		this.data = data;
	}
}

public class AppListEvent<T> : AppEvent
{
	public System.Collections.Generic.List<T> data
	{
		get;
		protected set;
	}

	public AppListEvent(string type, System.Collections.Generic.List<T> data = null) : base(type) 
	{
		this.data = data;
	}
}

public class AppEvent<T1, T2> : AppEvent
{
    public MultiValue<T1, T2> Value { get; protected set; }

    public AppEvent(string type, T1 item1, T2 item2) : base(type)
    {
        Value = MultiValue.Create(item1, item2);
    }
}

public class AppEvent<T1, T2, T3> : AppEvent
{
    public MultiValue<T1, T2, T3> Value { get; protected set; }

    public AppEvent(string type, T1 item1, T2 item2, T3 item3) : base(type)
    {
        Value = MultiValue.Create(item1, item2, item3);
    }
}

public class AppEvent<T1, T2, T3, T4> : AppEvent
{
    public MultiValue<T1, T2, T3, T4> Value { get; protected set; }

    public AppEvent(string type, T1 item1, T2 item2, T3 item3, T4 item4) : base(type)
    {
        Value = MultiValue.Create(item1, item2, item3, item4);
    }
}

public class AppEvent<T1, T2, T3, T4, T5> : AppEvent
{
    public MultiValue<T1, T2, T3, T4, T5> Value { get; protected set; }

    public AppEvent(string type, T1 item1, T2 item2, T3 item3, T4 item4, T5 item5) : base(type)
    {
        Value = MultiValue.Create(item1, item2, item3, item4, item5);
    }
}
