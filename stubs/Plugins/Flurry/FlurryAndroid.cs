// Stand-in for the Flurry Android analytics plug-in (FlurryAndroid): logged and ended events are kept in
// lists and printed.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
	/// <summary>Event ids in the order logged.</summary>
	public static readonly List<string> Events = new List<string>();
	/// <summary>Timed event ids in the order ended.</summary>
	public static readonly List<string> EndedEvents = new List<string>();

	public static bool SessionActive { get; private set; }

	public static void onStartSession(string apiKey, bool enableLogging, bool enableCrashReporting) { SessionActive = true; }

	public static void onEndSession() { SessionActive = false; }

	public static void logEvent(string eventId, bool timed) { logEvent(eventId, null, timed); }

	public static void logEvent(string eventId, Dictionary<string, string> parameters, bool timed)
	{
		Events.Add(eventId);
		Console.WriteLine("[flurry] event " + eventId + (timed ? " (timed)" : "") + Describe(parameters));
	}

	public static void endTimedEvent(string eventId) { endTimedEvent(eventId, null); }

	public static void endTimedEvent(string eventId, Dictionary<string, string> parameters)
	{
		EndedEvents.Add(eventId);
		Console.WriteLine("[flurry] end " + eventId + Describe(parameters));
	}

	static string Describe(Dictionary<string, string> parameters)
	{
		if (parameters == null || parameters.Count == 0) return "";
		return " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
	}
}
