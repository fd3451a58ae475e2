// Stand-ins for the two ad services, Unity Ads and the Google Mobile Ads script: there is no ad
// network here, so they print what they would show.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>No Unity ad is ready unless a test sets this.</summary>
		public static bool ready;

		public static bool IsReady() => ready;
		public static void Show() => System.Console.WriteLine("Unity ad shown");
	}
}

/// <summary>Holds at most one loaded interstitial; showing uses it up, and shows nothing when none is loaded.</summary>
public class GoogleMobileAdsScript
{
	public static GoogleMobileAdsScript Instance = new GoogleMobileAdsScript();
	bool loaded;

	public void RequestInterstitial() => loaded = true;

	public void ShowInterstitial()
	{
		if (loaded)
		{
			System.Console.WriteLine("interstitial ad shown");
		}
		loaded = false;
	}
}
