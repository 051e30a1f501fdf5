// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): ads are ready unless a test says
// otherwise, and a shown ad is printed and finishes at once.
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
		/// <summary>For tests only: false when no ad is to be had.</summary>
		public static bool ReadyForTest = true;

		public static bool IsReady(string placementId) { return ReadyForTest; }

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[ad] " + placementId);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
