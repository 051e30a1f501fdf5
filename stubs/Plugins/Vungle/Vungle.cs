// Stand-in for the Vungle ads plug-in: an ad is always available, and playing one prints a line.
using System;

public static class Vungle
{
	public static bool isAdvertAvailable() { return true; }

	public static void playAd()
	{
		Console.WriteLine("[ad] vungle");
	}
}
