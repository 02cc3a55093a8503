using System.Collections.Generic;

/// <summary>
/// Named events with parameterless listeners. Broadcasting a name nobody listens to does nothing.
/// </summary>
public static class Messenger {

	public enum EventType
	{
		RE_START_GAME,
	};

	private static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();

	public static void AddListener(string eventType, Callback handler)
	{
		Callback existing;
		eventTable.TryGetValue(eventType, out existing);
		eventTable[eventType] = existing + handler;
	}

	public static void Broadcast(string eventType)
	{
		Callback callback;
		if (eventTable.TryGetValue(eventType, out callback) && callback != null)
			callback();
	}

	/// <summary>
	/// Removes every listener of every event.
	/// </summary>
	public static void Cleanup()
	{
		eventTable.Clear();
	}
}
