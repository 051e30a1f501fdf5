// Stand-in for the Flurry Android analytics plug-in (FlurryAndroid): logged events are kept in a list,
// and logged and ended events and the end of the session are printed.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
	/// <summary>Event ids in the order logged.</summary>
	public static readonly List<string> Events = new List<string>();

	public static void onStartSession(string apiKey, bool enableLogging, bool enableCrashReporting) { }

	public static void onEndSession() { Console.WriteLine("[flurry] session ended"); }

	public static void logEvent(string eventId, bool timed) { logEvent(eventId, null, timed); }

	public static void logEvent(string eventId, Dictionary<string, string> parameters, bool timed)
	{
		Events.Add(eventId);
		Console.WriteLine("[flurry] event " + eventId + (timed ? " (timed)" : "") + Describe(parameters));
	}

	public static void endTimedEvent(string eventId) { endTimedEvent(eventId, null); }

	public static void endTimedEvent(string eventId, Dictionary<string, string> parameters)
	{
		Console.WriteLine("[flurry] end " + eventId + Describe(parameters));
	}

	static string Describe(Dictionary<string, string> parameters)
	{
		if (parameters == null || parameters.Count == 0) return "";
		return " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
	}
}
