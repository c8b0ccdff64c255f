using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Single ad manager reached through the static instance, which the last Awake to run overwrites.
/// </summary>
public class GoogleAdsManager : MonoBehaviour {
	private int count;
	private int adDisplayRatio = 3;
	public static GoogleAdsManager googleAdsManagerInstance; // A reference to the script so we can get at things later on.
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	private NativeExpressAdView nativeExpressAdView;

	private int adCounter;

	public bool isShowTimerBanner; // indicates that continuous call of request new banner will be stop or continue.
	public bool isShowTimerInterstitial;

	void Awake()
	{
		PlayerPrefs.DeleteKey("isAppInstalled");

		googleAdsManagerInstance = this;
		// Setting true here writes the noAds_management flag to 1, so a disable saved by an
		// earlier run does not carry over.
		IsEnableAdvertisement = true;
	}

	// Use this for initialization
	void Start () {
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		RequestRewardedVideo();
		RequestInterstitial();
	}

	public void HandleCustomNativeAdClicked(CustomNativeTemplateAd customNativeTemplateAd, string assetName) {
		Debug.Log("Native ad asset with name " + assetName + " was clicked.");
		customNativeTemplateAd.PerformClick("MainImage");
	}

	public void RequestRewardedVideo() {
		string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, adUnitId);
		// Handlers are attached after LoadAd, so a load that finishes at once may not reach them;
		// each call also adds another copy of every handler.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleRewardBasedVideoFailedToLoad event received with message:" + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoClosed event received");
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Reward goes through the store scene's instance, which must exist when the video
		// completes.
		StoreSceneManager.storeInstance.AddCoin(5);
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLeftApplication event received");
	}
	
	public void ShowVideoAds()
	{
		rewardBasedVideo.Show();
	}

	// Update is called once per frame
	void Update () {
		// While ads are disabled any banner is hidden and destroyed.
		if(!IsEnableAdvertisement)
		{
			HideBannerView();
			DestroyBanner();
		}
	}

	public void ShowBannerView()
	{
		if (IsEnableAdvertisement && bannerView != null) {
			bannerView.Show();
		}
	}

	public void HideBannerView()
	{
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

	public void DestroyBanner()
	{
		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
	}

	public void RequestNewBanner()
	{
		if (IsEnableAdvertisement) {
			RequestBanner(AdSize.Banner,AdPosition.Bottom);
		}
	}
	
	public void RequestBanner(AdSize adSize, AdPosition adPos)
	{
		if (IsEnableAdvertisement) {
			string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
			// Destroys any earlier banner before replacing it.
			DestroyBanner();
			bannerView = new BannerView(adUnitId, adSize, adPos);
			

			// Called when an ad request has successfully loaded.
			bannerView.OnAdLoaded += HandleAdLoaded;
			// Called when an ad request failed to load.
			bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
			// Called when an ad is clicked.
			bannerView.OnAdOpening += HandleAdOpened;
			// Called when the user returned from the app after an ad click.
			bannerView.OnAdClosed += HandleAdClosed;
			// Called when the ad click caused the user to leave the application.
			bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
			// Create an empty ad request.
			bannerView.LoadAd(createAdRequest());
		}
	}

	public void RequestInterstitial()
	{
		if (IsEnableAdvertisement) {
			string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
			interstitial = new InterstitialAd(adUnitId);
			
			// Called when an ad request has successfully loaded.
			interstitial.OnAdLoaded += HandleInterstitialLoaded;
			// Called when an ad request failed to load.
			interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
			// Called when an ad is clicked.
			interstitial.OnAdOpening += HandleInterstitialOpened;
			// Called when the user returned from the app after an ad click.
			interstitial.OnAdClosed += HandleInterstitialClosed;
			// Called when the ad click caused the user to leave the application.
			interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
			
			// Create an empty ad request.
			interstitial.LoadAd(createAdRequest());
		}
	}

	private AdRequest createAdRequest() 
	{
		return new AdRequest.Builder().Build();
	}

	public void ShowInterstitial()
	{
		// Shows only an interstitial already loaded; otherwise the call does nothing.
		if (IsEnableAdvertisement && interstitial != null && interstitial.IsLoaded()) 
		{
			interstitial.Show();
		}
	}

	public void DisableAds(float t) {
		StartCoroutine(DisableAdsForMinCoroutine(t));
	}
	
	// return between this scripts reference
	public static GoogleAdsManager Instance
	{
		get
		{
			return googleAdsManagerInstance;
		}
	}
	
	public bool IsEnableAdvertisement
	{
		get {	
			// A missing key counts as enabled and is written as 1 on first read.
			if(!PlayerPrefs.HasKey("noAds_management"))
			{
				PlayerPrefs.SetInt("noAds_management", 1);
			}
			
			if(PlayerPrefs.GetInt("noAds_management") == 1)
			{
				return true;
			}
			
			return false;
		}
		
		set {
			if (value) {
				PlayerPrefs.SetInt("noAds_management", 1);
			} else {
				// Disabling hides the banner immediately; enabling does not bring it back or
				// request a new one.
				PlayerPrefs.SetInt("noAds_management", 0);
				if (bannerView != null) {
					bannerView.Hide();
				}
			}
		}
	}
	
	public int AdDisplayRatio
	{
		get { return adDisplayRatio; }
		set { adDisplayRatio = value; }
	}
	
	public int AdCounter
	{
		set {adCounter = value;}
		get {return adCounter;}
	}
	
	public bool IsShowTimerAd
	{
		set {
			if(!value)
			{
				HideBannerView();
			}
			isShowTimerBanner = value;
		}
		
		get {return isShowTimerBanner;}
	}
	
	// simulate a timer to request new banner based on t seconds.
	System.Collections.IEnumerator RequestNewBannerInTime(float t) {
		while(true)
		{
			// The flag is rechecked each cycle, so clearing it pauses refreshing without ending
			// the coroutine.
			if(isShowTimerBanner)
			{
				HideBannerView();
				DestroyBanner();
				RequestBanner(AdSize.Banner, AdPosition.Bottom);
			}
			
			yield return new WaitForSeconds(t);
		}
	}
	
	System.Collections.IEnumerator ShowNewInterstitialInTime(float minTime, float maxTime) {
		while(true)
		{
			if(isShowTimerInterstitial)
			{
				float t = UnityEngine.Random.Range(minTime,maxTime);
				
				// Waits a random time between minTime and maxTime before each attempt.
				yield return new WaitForSeconds(t);
				
				if (IsEnableAdvertisement) {
					if (interstitial != null && interstitial.IsLoaded()) 
					{
						interstitial.Show();
						Debug.Log("interstitial loaded");
					}
					else { print("Interstitial is not ready yet."); }
				}
			}
			// Yields one frame so the loop does not spin while the timer flag is off.
			yield return 0;
		}
	}
	
	System.Collections.IEnumerator DisableAdsForMinCoroutine(float t) {
		HideBannerView();
		DestroyBanner();
		// Ads stay off for t seconds; since the flag is in PlayerPrefs, quitting before the wait
		// ends leaves it at 0 until the next Awake.
		IsEnableAdvertisement = false;
		
		yield return new WaitForSeconds(t);
		IsEnableAdvertisement = true;
	}
	
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// Each closed interstitial is destroyed and the next loaded so ShowInterstitial has one ready.
		interstitial.Destroy();
		RequestInterstitial();
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
}
