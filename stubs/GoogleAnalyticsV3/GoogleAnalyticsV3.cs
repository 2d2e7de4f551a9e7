// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): screens and events are printed.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void LogScreen(string title) { Console.WriteLine("[analytics] screen " + title); }
	public void LogEvent(string category, string action, string label, long value) {
		Console.WriteLine("[analytics] event " + category + " " + action + " " + label + " " + value);
	}
}
