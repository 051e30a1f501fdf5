// Stand-in for the Android Native plug-in's AndroidMessage: the native one-button dialog, printed as a line.
using System;

public class AndroidMessage
{
	public string title { get; private set; }
	public string message { get; private set; }

	public static AndroidMessage Create(string title, string message)
	{
		Console.WriteLine("[dialog] " + title + ": " + message);
		return new AndroidMessage { title = title, message = message };
	}
}
