// Stands in for the Flurry analytics Android plug-in: each call is printed with its parameters,
// and logged events are kept in Events (as "NAME {k=v, ...}") for tests.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
	public static List<string> Events = new List<string>();

	public static void logEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string entry = eventName;
		if (parameters != null && parameters.Count > 0)
			entry += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		Events.Add(entry);
		Console.WriteLine("[flurry] " + entry);
	}

	public static void onStartSession(string apiKey, bool testMode, bool enableLogging)
	{
		Console.WriteLine("[flurry] session start " + apiKey);
	}

	public static void onEndSession()
	{
		Console.WriteLine("[flurry] session end");
	}
}
