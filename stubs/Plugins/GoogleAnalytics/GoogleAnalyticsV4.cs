// Stand-in for the Google Analytics v4 Unity plug-in's GoogleAnalyticsV4 component: the events it is
// given are kept in a list (shared by every instance); events, timings, transactions and the end of the
// session are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static readonly List<EventHitBuilder> Events = new List<EventHitBuilder>();

	public void LogEvent(EventHitBuilder builder)
	{
		Events.Add(builder);
		Console.WriteLine("[analytics] event " + builder.Category + "/" + builder.Action);
	}

	public void LogTiming(TimingHitBuilder builder)
	{
		Console.WriteLine("[analytics] timing " + builder.Category);
	}

	public void LogTransaction(string transId, string affiliation, double revenue, double tax, double shipping)
	{
		Console.WriteLine("[analytics] transaction " + transId + " " + revenue);
	}

	public void DispatchHits() { }

	public void StartSession() { }

	public void StopSession() { Console.WriteLine("[analytics] session ended"); }

	public void Dispose() { }
}
