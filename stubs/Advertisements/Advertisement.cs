// Stand-in for the Unity Ads package (UnityEngine.Advertisements): every ad is ready and watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
