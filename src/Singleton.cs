/*
 * Generic lazy singleton for MonoBehaviours. The instance getter first searches the scene for an
 * existing component. Failing that, and only while playing, it creates a new GameObject for it.
 * init runs whenever an instance is resolved. Objects the getter created itself are destroyed on
 * application quit.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private bool m_isCreatedSingleton;
	
	static Singleton()
	{
	}
	
	protected Singleton()
	{
	}
	private static T _instance;
	
	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				// Outside play mode nothing is created, so the getter returns null if none exists
				// in the scene.
				if (_instance == null && Application.isPlaying)
				{
					_instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
					_instance.m_isCreatedSingleton = true;
				}
				if (_instance != null)
				{
					// init runs each time _instance is resolved from null, including after a
					// previous instance was destroyed.
					_instance.init();
				}
			}
			return _instance;
		}
	}
	
	protected virtual void init()
	{
	}
	
	public void getInstance()
	{
	}
	
	private void OnApplicationQuit()
	{
		if (m_isCreatedSingleton && this != null && gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}
