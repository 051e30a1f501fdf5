/*
 * Static clipboard facade. Instance lazily creates an Android implementation that forwards each
 * call to static methods of a Java class through AndroidJavaClass, and ClipboardExample uses it
 * from two on-screen buttons. Init must run before GetString or SetString, which throw an
 * exception otherwise.
 */
using UnityEngine;

public class ClipboardManager 
{
	private static IClipboardManager m_instance;

	static bool m_isInit = false;

	public static void Init()
	{
		Instance.Init();
		m_isInit = true;
	}

	public static string GetString()
	{
		initCheck();
		return Instance.GetString();
	}

	public static void SetString(string name , string content)
	{
		initCheck();
		Instance.SetString( name , content );
	}

	static void initCheck()
	{
		if( !m_isInit )
		{
			throw new System.Exception("Call \"ClipboardManager.Init();\" before using ClipboardManager.");
		}	
	}

	/// <summary>
	/// The getter does no init check, so calls made directly through Instance skip that rule.
	/// </summary>
	public static IClipboardManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new ClipboardManager_Android();
			}
			return m_instance;
		}
	}
}

public class ClipboardManager_Android : IClipboardManager
{
	AndroidJavaClass Clipboard;

	public ClipboardManager_Android()
	{
		// Looks up the Java class once, when Instance first builds this object.
		Clipboard = new AndroidJavaClass("com.calnotix.util.clipboard.Clipboard");
	}

	public void Init()
	{
		Clipboard.CallStatic("Init");
	}

	public string GetString()
	{
		return Clipboard.CallStatic<string>("GetString");
	}

	public void SetString( string name , string content )
	{
		Clipboard.CallStatic("SetString" , name , content);
	}
}

public class ClipboardExample : MonoBehaviour
{
	/// <summary>
	/// Collects every set and get result, one per line, and is drawn again on each OnGUI call.
	/// </summary>
	private string log = string.Empty;
	void Awake()
	{
		ClipboardManager.Init();
	}

	void OnGUI()
	{
		GUILayout.BeginHorizontal();
		{
			if( GUILayout.Button("ClipboardManager.SetString(Time.time)" , GUILayout.Height(100)) )
			{
				string time = Time.time.ToString();
				ClipboardManager.SetString("Time.time" , time);
				log += "\nSet " + time;
			}

			if( GUILayout.Button("ClipboardManager.GetString()" , GUILayout.Height(100)) )
			{
				log += "\nGet " + ClipboardManager.GetString();
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.Label(log);
	}
}
