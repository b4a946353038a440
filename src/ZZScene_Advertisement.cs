using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.UI.Tweener;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class ZZScene_Advertisement : MonoBehaviour
{
	private bool isAdColonySuccessful = false;
	private bool isAdColonyFailed = false;

	private RewardBasedVideoAd rewardBasedVideo;
	
	void Start()
	{

	}
	void Awake() {
		Debug.Log("AdScene Awake");
		// 이 단계에서 Admob을 초기화할 수 있습니다.
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize( appId );
	
	
		// 광고의 인스턴스를 가져옵니다.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so OnDestroy removes these handlers again.
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		
		this.RequestRewardBasedVideo();
		// The title scene starts a fresh session, so the shared ad state held in the global
		// singleton is reset there before AdColony is configured again.
		if(Application.loadedLevelName == "TitleScene")
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyConfigured = false;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd = null;
		}
		
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd == null)
		{
			Debug.Log("AdColonyAd is null");

		}
		
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable == false)
		{
			Debug.Log("IsAdColonyAvailable is false");
		}
		
		
		// Configuration runs only while IsAdColonyConfigured is false; it becomes true in
		// OnConfigurationCompleted, so later scenes skip Configure and only re-register callbacks.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyConfigured == false)
		{
			//Title Scene 에서만 처리하면 된다.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
			Debug.Log("IsAdColonyAvailable to false");
			RegisterForAdColonyCallbacks();
			ConfigureAdColony();
		}
		else if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable == false && IsAdvertisementScene() == true)
		{
			RegisterForAdColonyCallbacks();
			//광고한계치 넘어서 availble으로 안바뀌고.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
			Debug.Log("IsAdColonyAvailable to false");
			RequestAdColony();
		}
		else
		{
			// Callbacks are registered in every branch because OnDestroy removes them each time
			// this object goes away.
			RegisterForAdColonyCallbacks();	
		}
		
	}
	// Update is called once per frame
	void Update()
	{
		if(isAdColonySuccessful == true)
		{
			Debug.Log("AdColony AdColonySuccessfulPrev");
			// The flags are cleared inside the coroutine before its delay, so the next frame's
			// Update sees them false and starts no second coroutine for the same result.
			StartCoroutine(ProcessAdvertisementResultWithDelay(true, 0.2f));
			

		}
		else if(isAdColonyFailed == true)
		{
			Debug.Log("AdColony AdColonyFailedPrev");
			StartCoroutine(ProcessAdvertisementResultWithDelay(false, 0.2f));
		}
	}
	
	private void ConfigureAdColony()
	{
		/* Required step. Supply the App ID, secret, and all Zone IDs.
		 * This step cannot be replaced by setAppID().
		 */
		Debug.Log("ConfigureAdColony");
		AdColony.AppOptions app_options = new AdColony.AppOptions ();
		app_options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationPortrait;
		string[] zone_ids = { "YOUR_ADCOLONY_ZONE_ID" };
		AdColony.Ads.Configure ("YOUR_ADCOLONY_APP_ID", app_options, zone_ids);
	}
	
	/// <summary>
	/// The AdColony events and the AdMob video are shared, so every handler added in Awake and
	/// RegisterForAdColonyCallbacks must be removed here; otherwise a destroyed scene object would
	/// still receive them.
	/// </summary>
	private void OnDestroy() {
		Debug.Log("AdScene OnDestroy");
		AdColony.Ads.OnRequestInterstitial -= OnRequestInterstitial;
		AdColony.Ads.OnRequestInterstitialFailedWithZone -= OnRequestInterstitialFailedWithZone;
		AdColony.Ads.OnExpiring -= OnExpiring;
		AdColony.Ads.OnClosed -= OnClosed;
		AdColony.Ads.OnRewardGranted -= OnRewardGranted;
		AdColony.Ads.OnConfigurationCompleted -= OnConfigurationCompleted;
		this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
	}
	
	private void RegisterForAdColonyCallbacks()
	{
		// (Required step) Called when AdColony has an ad availability change for a specified zone

		AdColony.Ads.OnRequestInterstitial += OnRequestInterstitial;
		AdColony.Ads.OnRequestInterstitialFailedWithZone += OnRequestInterstitialFailedWithZone;
		AdColony.Ads.OnExpiring += OnExpiring;
		AdColony.Ads.OnClosed += OnClosed;

		AdColony.Ads.OnRewardGranted += OnRewardGranted;
		AdColony.Ads.OnConfigurationCompleted += OnConfigurationCompleted;
		
	}
	
	private bool IsAdvertisementScene()
	{
		if(Application.loadedLevelName == "CampScene" ||
			Application.loadedLevelName == "BattleScene" ||
			Application.loadedLevelName == "DungeonResultScene" ||
			Application.loadedLevelName == "DungeonEntranceScene" ||
			Application.loadedLevelName == "ShopCrystalScene")
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	// ---------------------------------------------------------------------------
	// AdColony event callbacks
	// ---------------------------------------------------------------------------

	/* Required.
	 * Ad object received. Save it for later use when you show the ad.
	 */
	public void OnRequestInterstitial (AdColony.InterstitialAd ad)
	{
		Debug.Log("AdColony OnRequestInterstitial");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd = ad;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = true;
	}
	

   /* Required.
    * Ad request has failed for specified zone. You should make no attempt to show ads to this zone
    * until after the Available event signals availability.
    */
    public void OnRequestInterstitialFailedWithZone(string zoneId)
    {
		Debug.Log("AdColony OnRequestInterstitialFailedWithZone");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd = null;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
		Debug.Log("IsAdColonyAvailable to false");
    }

    /* The saved ad object has expired. Drop it and request a new one.
     */
    public void OnExpiring(AdColony.InterstitialAd ad)
    {
		Debug.Log("AdColony OnExpiring");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd = null;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
		Debug.Log("IsAdColonyAvailable to false");
		RequestAdColony();
    }

    public void OnClosed(AdColony.InterstitialAd ad)
    {
		Debug.Log("AdColony OnClosed");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
		Debug.Log("IsAdColonyAvailable to false");
		RequestAdColony();

    }

    /// <summary>
    /// An ad is requested only after configuration completes, and only in an advertisement scene
    /// that does not already hold one.
    /// </summary>
    public void OnConfigurationCompleted(List<AdColony.Zone> zoneList)
    {
		Debug.Log("AdColony OnConfigurationCompleted");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyConfigured = true;
		// The availability check avoids a second request when an ad was already received in this
		// session.
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable == false && IsAdvertisementScene() == true)
		{
	        RequestAdColony();
		}
    }

    /* Optional.
     * Event handler for the AdColonyEventType.RewardGranted event type.
     * Used for video advertisement V4VC, for each zone, event is fired upon earning a VC reward
     * - success   : Was a reward earned?
     * - name      : Virtual Currency name
     * - amount    : Amount of currency earned
     */
    public void OnRewardGranted(string zoneId, bool success, string name, int amount)
    {
		Debug.Log("AdColony OnRewardGranted");
		if(success == true)
		{
			isAdColonySuccessful = true;
		}
		else
		{
			isAdColonyFailed = true;
		}
        // Zone ID: The zone ID where the reward occured
        // success: Whether or not it was a successful reward (e.g. a user finished the ad)
        // name: The name of the currency you're rewarding
        // amount: The amount of the currency you're rewarding
    }
	
	private void RequestRewardBasedVideo()
	{
	    // 광고 하나를 초기화합니다.
		string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
	    // 새로운 AdRequest를 만들어 광고 요청을 초기화합니다.
	    AdRequest request = new AdRequest.Builder().Build();
	    // 광고 요청에 필요한 정보를 넣어줍니다.
	    rewardBasedVideo.LoadAd(request, adUnitId);
	}
	
	/// <summary>
	/// Requesting clears both result flags, so a result that was still pending is discarded.
	/// </summary>
	private void RequestAdColony()
	{
		Debug.Log("Request AdColony.");
        AdColony.AdOptions ad_options = new AdColony.AdOptions ();
        ad_options.ShowPrePopup = false;
        ad_options.ShowPostPopup = false;
		
		isAdColonySuccessful = false;
		isAdColonyFailed = false;
		
		// Ask for a V4VC ad
		AdColony.Ads.RequestInterstitialAd ("YOUR_ADCOLONY_ZONE_ID", ad_options);
	}
	
	private void OnAdsShowResultCallBack(ShowResult result)
	{
		if(result == ShowResult.Finished)
		{
			AdvertisementSuccessful();
		}
		else
		{
			AdvertisementFailed();
		}

		
	}
	private void OnVideoFinished(bool ad_shown)
	{
        AdvertisementSuccessful();
	}
	/// <summary>
	/// AdMob is tried first and AdColony is the fallback; the failure popup appears only when
	/// neither has an ad ready.
	/// </summary>
	public void OnClickAdvertisement(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
		if(ProcessAdMob() == false)
		{
			Debug.Log("Show AdMobFailed.");
			if(ProcessAdColony() == false)
			{
				Debug.Log("Show Advertisement Failed");
				AdvertisementFailed();

			}
		}


    }
	
	/// <summary>
	/// Both a stored ad object and the available flag are required, because expiry and failure
	/// callbacks clear them separately.
	/// </summary>
	private bool ProcessAdColony()
	{
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd != null && 
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable == true)
		{
			Debug.Log("Process AdColony Successful.");
			AdColony.Ads.ShowAd(ZZGlobalSingletonData<ZZDP_Game>.Instance.AdColonyAd);
			return true;
		}
		else
		{
			Debug.Log("Process AdColony Failed.");
			return false;
		}
	}
    
	private bool ProcessAdMob()
	{
		if(rewardBasedVideo.IsLoaded())
		{ 
			Debug.Log("Process AdMob Successful.");
		    rewardBasedVideo.Show();
			return true;
		}
		else
		{
			Debug.Log("Process AdMob Failed.");
			return false;
		}
	}
	
    
    /// <summary>
    /// The result is reported only after the delay; the flags are reset first so Update does not
    /// restart this coroutine every frame while it waits.
    /// </summary>
    public IEnumerator ProcessAdvertisementResultWithDelay(bool _success, float _delay)
    {
		//UI Touch block이 클릭 못하게 지연시간 최소화
		Debug.Log("AdColony ProcessAdvertisementResultWithDelay");
		isAdColonySuccessful = false;
		isAdColonyFailed = false;

        yield return new WaitForSeconds(_delay);

		if(_success == true)
		{
			AdvertisementSuccessful();
		}
		else
		{
			AdvertisementFailed();
		}
	}
	
	/// <summary>
	/// After a success only AdColony is requested again; AdMob reloads from its closed handler.
	/// </summary>
	public void AdvertisementSuccessful()
	{
		Debug.Log("AdvertisementSuccessful");
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
		BroadcastMessage("OnAdvertisementSuccess");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
		Debug.Log("IsAdColonyAvailable to false");
		RequestAdColony();
	}
	/// <summary>
	/// A failure requests from both networks again, since either may have been the one without an
	/// ad.
	/// </summary>
	public void AdvertisementFailed()
	{
		Debug.Log("AdvertisementFailed");
		Hashtable param = new Hashtable();
		param.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("Advertisement_Fail_text")));
		param.Add("isYesNo", false);
		ZZScene.Instance.BroadCastViewMessage("ShowPopUp", param);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
		BroadcastMessage("OnAdvertisementFailure");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable = false;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
		Debug.Log("IsAdColonyAvailable to false");
		RequestAdColony();
		RequestRewardBasedVideo();
	}

  	public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
	{
	    MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = true;
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	    MonoBehaviour.print( "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
		// No retry is made here; the next failure reported through AdvertisementFailed requests
		// again.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
		//리퀘스트 필요 없다. 동영상 없을 경우 메시지 전달 & Adcolony 연동
	}
	
	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
	    Debug.Log("HandleRewardBasedVideoClosed event received");
		// Touch is turned back on when the video closes, whether or not a reward was granted.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable = false;
		RequestRewardBasedVideo();
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args) 
	{
	    string type = args.Type;
	    double amount = args.Amount;
	    Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " +type);
		// The AdMob reward reuses the AdColony success flag, so it is reported from Update on the
		// main thread after the same 0.2 second delay as an AdColony reward.
		isAdColonySuccessful = true;

	}

}
