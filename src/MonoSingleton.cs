using UnityEngine;

/// <summary>
/// The object in the scene is the instance. Where there is none, Instance makes an object named
/// after T, so that platform messages sent to that name find it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		_instance = (T)this;
	}
}
