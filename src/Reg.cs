/// <summary>
/// 全局注册：平台接口和应用事件分发
/// </summary>
public static class Reg
{
	public static readonly IPlatformAPI PlatformAPI = new AndroidAPI();

	public static readonly AppEventDispatcher EventDispatcher = new AppEventDispatcher();
}
