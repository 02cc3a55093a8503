/*
 * Forwards Flurry analytics calls (starting and ending sessions, logging events with or without
 * parameters) to the FlurryAndroid plugin, but only when running on Android; on other platforms
 * each call does nothing. One instance is kept in a static field and survives scene loads, and a
 * static flag records whether a session has ended.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurrySessionManager : MonoBehaviour , IFlurry
{
	public static FlurrySessionManager instance;
	public string m_iPhoneAppKey;
	public string m_AndroidAppKey;
	public string m_WindowsAppKey;
	
	public string m_iPhoneAppID;
	public string m_AndroidAppID;
	public string m_WindowsAppID;
	
	/// <summary>
	/// Set true by FlurryEndSession and cleared only by the overload that takes an API key.
	/// </summary>
	private static bool m_FlurrySessionEnded = false;
	
	public static bool FlurrySessionEnded
	{
		get { return m_FlurrySessionEnded; }
	}
	
	/// <summary>
	/// Each Awake overwrites instance, so the last copy to wake is the one reachable statically.
	/// </summary>
	private void Awake ()
	{
		instance = this;
		DontDestroyOnLoad ( gameObject );
	}
	
	public void LogEvent ( string eventName , Dictionary < string , string > param )
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			FlurryAndroid.logEvent ( eventName , param );
		}
	}
	
	public void FlurryStartSession ( string apiKey )
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			FlurryAndroid.onStartSession ( apiKey , false , false );
			m_FlurrySessionEnded = false;
		}
	}
	
	public void FlurryStartSession ()
	{
		// Continues if either the iPhone or the Android key is set, and on Android always starts
		// with the Android key; unlike the other overload it leaves the session-ended flag
		// unchanged.
		if ( m_iPhoneAppKey != string.Empty || m_AndroidAppKey != string.Empty )
		{
			if ( Application.platform == RuntimePlatform.Android )
			{
				FlurryAndroid.onStartSession ( m_AndroidAppKey , false , false );
			}
		}
	}
	
	public void LogEvent ( string eventName )
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			FlurryAndroid.logEvent ( eventName );
		}
	}
	
	public void FlurryEndSession ()
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			FlurryAndroid.onEndSession ();
			m_FlurrySessionEnded = true;
		}
	}
	
	public void RateThisApp()
	{
	}
}
