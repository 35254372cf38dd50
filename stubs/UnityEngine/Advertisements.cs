// Stand-in for the ads SDK (UnityEngine.Advertisements), written for this project's build: an ad is
// always ready, and Show shows nothing and returns. Only what the project's scripts call.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isReady() { return true; }
		public static void Show() { Show(null); }
		public static void Show(string zoneId) { System.Console.WriteLine("Ad shown" + (zoneId != null ? ": " + zoneId : "")); }
	}
}
