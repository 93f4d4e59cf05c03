// Stand-in for the Google Analytics plug-in: keeps and prints what it was told.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleAnalyticsFacade
{
	public static bool sessionOpen;
	public static List<string> events = new List<string>();

	public static void startSession(string accountId, int dispatchPeriod)
	{
		sessionOpen = true;
		Debug.Log("Analytics: start session " + accountId + " every " + dispatchPeriod + "s");
	}

	public static void endSession()
	{
		sessionOpen = false;
		Debug.Log("Analytics: end session");
	}

	public static void trackEvent(string category, string action)
	{
		trackEvent(category, action, string.Empty, 0);
	}

	public static void trackEvent(string category, string action, string label, int value)
	{
		events.Add(category + " / " + action + " / " + label + " / " + value);
		Debug.Log("Analytics: " + events[events.Count - 1]);
	}
}
