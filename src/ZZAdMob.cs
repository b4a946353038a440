using GoogleMobileAds.Api;

/// <summary>
/// The AdMob banner and interstitial that a battle start shows (ZZDP_Game.admob).
/// </summary>
public class ZZAdMob
{
	private BannerView bannerView;
	private InterstitialAd interstitial;

	public void ShowBanner()
	{
		if (bannerView == null)
		{
			bannerView = new BannerView("YOUR_ADMOB_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
		bannerView.Show();
	}

	public void ShowInterstitial()
	{
		interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
		interstitial.LoadAd(new AdRequest.Builder().Build());
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}
}
