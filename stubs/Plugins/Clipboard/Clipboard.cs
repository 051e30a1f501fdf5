// Stand-in for the Android clipboard Java class that ClipboardManager reaches through
// AndroidJavaClass("com.calnotix.util.clipboard.Clipboard"): one string in memory.
using System;

public static class Clipboard
{
	static string text = string.Empty;

	public static void Init() { }

	public static void SetString(string name, string content)
	{
		text = content;
		Console.WriteLine("[clipboard] " + name + " copied");
	}

	public static string GetString() { return text; }
}
