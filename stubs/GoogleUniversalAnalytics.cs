// Stand-in for the Google Universal Analytics client: no hit leaves the machine; each is written
// to the log with all of its fields.
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public void sendEventHit(string category, string action, string label, int value)
	{
		Debug.Log("GA event: " + category + " / " + action + " / " + label + " / " + value);
	}

	public void sendAppScreenHit(string screen)
	{
		Debug.Log("GA screen: " + screen);
	}
}
