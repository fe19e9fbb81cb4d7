/*
 * Stand-in for the analytics plug-in (not its code): there is no analytics server here, so each
 * hit is logged.
 */
using UnityEngine;

public class GoogleAnalytics
{
	static GoogleAnalytics instance;
	public static GoogleAnalytics Instance => instance ?? (instance = new GoogleAnalytics());

	public void Log(string name)
	{
		Debug.Log("Analytics: " + name);
	}
}
