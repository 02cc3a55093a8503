using System.Collections.Generic;

/// <summary>
/// Flurry analytics session and event logging, plus a rate-app prompt.
/// </summary>
interface IFlurry
{
	/**
		 * Prepare to set up an instance of a Flurry session
		 *
		 * @param api_key from https://developer.flurry.com
		 */
	void FlurryStartSession(string apiKey);

	/**
		 * Log an event with parameters.
		 *
		 * @param eventName - The name of the event to count
		 *
		 * @param parameters - Keys and values to go along with log event
		 */
	void LogEvent(string EventName, Dictionary<string, string> parameters);

	/**
		 * Log an event
		 *
		 * @param eventName - The name of the event to count
		 */	
	void LogEvent(string EventName);
		
	/**
		 * Try to start the session - going to panorama, iOS controller, settings, today, cc
		 * the apple bar, etc will not end the session, only going to another app will
		 */
	void FlurryStartSession();

	/**
		 * Publicly end the session. When they go to the Home screen, etc. the session is ended on its own.
		 */
	void FlurryEndSession();
		
	// Checks for an update and opens the URL
	void RateThisApp();
}
