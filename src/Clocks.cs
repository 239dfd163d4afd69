/*
 * The current time is kept in whole seconds, and the time left until a given second is turned into
 * localized text.
 */
using System;
using UnityEngine;

public class Clocks : MonoBehaviour {
	public static long time;

	void Update () {
		time = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
	}

	public static string ConvertTime(long timer) {
		// For example, 3725 seconds left gives 62 minutes and 5 seconds, then 1 hour and 2
		// minutes; hours show only with minutes, minutes with seconds.
		float delta = timer - time;
		float mins = Mathf.Floor(delta / 60);
		delta = Mathf.RoundToInt(delta % 60);
		float hourse = Mathf.Floor(mins / 60);
		if(hourse > 0) {
			mins = Mathf.RoundToInt(mins % 60);
		}

		string hourseLabel = Language.GetValue("HOURES", hourse+"");
		string minsLabel = Language.GetValue("MINUTES", mins+"");
		string secondsLabel = Language.GetValue("SECONDS", delta+"");

		string label = secondsLabel;
		if(hourse > 0) {
			label = hourseLabel+" "+minsLabel;
		} else if (mins > 0) {
			label = minsLabel+" "+secondsLabel;
		}
		return label;
	}
}
