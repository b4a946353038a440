// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady()
		{
			return false;
		}
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
