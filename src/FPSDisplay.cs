/*
 * Shows a frame rate on screen. It counts frames in windows of about one second since level load
 * and draws the last full count below 50 pixels of space.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{

	float windowStartTime;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;

	// Use this for initialization
	void Start()
	{
		windowStartTime = Time.timeSinceLevelLoad;
	}

	// Update is called once per frame
	void Update()
	{
		// Frames up to 1 s after the window start add to the count.
		if (Time.timeSinceLevelLoad - windowStartTime <= 1)
		{
			fps++;
		}
		else
		{
			// The first frame past the window is added too, so 59 counted frames report 60.
			lastFPS = fps + 1;
			windowStartTime = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}

	void OnGUI()
	{
		GUILayout.Space(50);
		GUILayout.Label("" + lastFPS, textStyle);
	}
}
