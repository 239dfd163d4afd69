// Stand-in for Prime31's Flurry Analytics plug-in (FlurryAnalytics): each call prints one line.
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting)
		{
			System.Console.WriteLine("Flurry: startSession " + apiKey);
		}

		public static void onEndSession()
		{
			System.Console.WriteLine("Flurry: onEndSession");
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters)
		{
			string map = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
			System.Console.WriteLine("Flurry: logEvent " + eventName + " {" + map + "}");
		}
	}
}
