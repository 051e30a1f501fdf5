// Stand-in for the Android Native plug-in's AndroidNativeUtility: opening a store page prints its address.
using System;

public static class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url)
	{
		Console.WriteLine("[open] " + url);
	}
}
