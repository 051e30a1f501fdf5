// Stand-in for the Google Analytics v4 Unity plug-in's GoogleAnalyticsV4 component: the events, timings
// and transactions it is given are kept in lists (shared by every instance) and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static readonly List<EventHitBuilder> Events = new List<EventHitBuilder>();
	public static readonly List<TimingHitBuilder> Timings = new List<TimingHitBuilder>();
	public static readonly List<string> Transactions = new List<string>();

	public static bool SessionActive { get; private set; }

	public void LogEvent(EventHitBuilder builder)
	{
		Events.Add(builder);
		Console.WriteLine("[analytics] event " + builder.Category + "/" + builder.Action);
	}

	public void LogTiming(TimingHitBuilder builder)
	{
		Timings.Add(builder);
		Console.WriteLine("[analytics] timing " + builder.Category);
	}

	public void LogTransaction(string transId, string affiliation, double revenue, double tax, double shipping)
	{
		Transactions.Add(transId);
		Console.WriteLine("[analytics] transaction " + transId + " " + revenue);
	}

	public void DispatchHits() { }

	public void StartSession() { SessionActive = true; }

	public void StopSession() { SessionActive = false; }

	public void Dispose() { }
}
