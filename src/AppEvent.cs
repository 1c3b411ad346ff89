/// <summary>
/// Base event that carries a string type, which subclasses can reassign through the protected
/// setter.
/// </summary>
public class AppEvent
{
	public string type { get; protected set; }

	public AppEvent(string type)
	{
		this.type = type;
	}
}
