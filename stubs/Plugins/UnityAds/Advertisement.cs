// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): ads are always ready, and a shown ad
// is printed and finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[ad] " + placementId);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
