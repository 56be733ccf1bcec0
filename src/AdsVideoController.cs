/*
 * Initializes the Facebook, Play Games and ad SDKs when the scene starts, then serves interstitial
 * and rewarded ads through AdMob, falling back to Unity Ads when the AdMob ad is not loaded. The
 * ad objects are static so any script can call the show methods, but Start must run first to
 * create the rewarded instance and attach its handlers. A finished rewarded view from either
 * network shows a localized popup, bumps two GameManager clip counters and grants a gift chosen by
 * Gift and BonusGift. Each show call requests a new ad right away.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsVideoController : MonoBehaviour {
	string gameId = "YOUR_UNITY_ADS_GAME_ID";
	public static AdsVideoController singleton;
	public static InterstitialAd interstitial;
	public static RewardBasedVideoAd rewardBasedVideo;
	public static SystemWin Win;
	private static InfoJewel jewelTemplate;
	/// <summary>
	/// Rolled by RandomInstance and read by AddJewelsToList, so the roll must come first on each
	/// jewel grant.
	/// </summary>
	static int randomIncrease;
	void Start()
	{
		// While init is still pending, ActivateApp runs later inside InitCallback; an SDK that is
		// already set up is activated here instead.
		if (!Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
		} else {
			Facebook.Unity.FB.ActivateApp ();
		}
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ().Build ();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance (config);
		GooglePlayGames.PlayGamesPlatform.Activate ();
		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize (appId);
		InitFullAds ();
		RequestInterstitial();
		Advertisement.Initialize (gameId, false);
	}
	void OnHideUnity(bool isGameShown)
	{
		
	}
	private void InitCallback()
	{
		if (Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.ActivateApp ();
			Facebook.Unity.FB.LogAppEvent ("Run", 1f, null);
		}else{
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}
	void InitFullAds()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		RequestRewardBasedVideo ();
	}  
	public static void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
	}
	public static void RequestRewardBasedVideo()
	{
		string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, adUnitId);
	}
	public static void ShowAdFull()
	{
		if(interstitial!=null && interstitial.IsLoaded()){
			interstitial.Show();
		} else {
			// A plain full-screen ad pays nothing, so it reports to no reward handler.
			var options = new ShowOptions ();
			if (Advertisement.IsReady("video")) {
				Advertisement.Show("video", options);
			}
		}
		// Requested whether or not anything was shown, so the next interstitial begins loading at
		// once.
		RequestInterstitial ();
	}
	public static void ShowRewardedVideo() {
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show ();
		} else {
			// Only this rewarded fallback registers a result callback, which is how Unity Ads
			// views reach the grant.
			var options = new ShowOptions { resultCallback = AdCallbackhandler };
			if (Advertisement.IsReady("rewardedVideo")) {
				Advertisement.Show("rewardedVideo", options);
			}
		}
		RequestRewardBasedVideo ();
	}
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received");
	}
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			MNPopup mnPopup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
			mnPopup.AddAction("Ok", delegate
				{
				});
			mnPopup.AddDismissListener(delegate
				{
				});
			mnPopup.Show();
		} 
		else {
			MNPopup mnPopup = new MNPopup("Congratulations", "The Gift has been received successfully!");
			mnPopup.AddAction("Ok", delegate
				{
				});
			mnPopup.AddDismissListener(delegate
				{
				});
			mnPopup.Show();
		}
		GameManager.MaxClip [4] ++;
		GameManager.MaxClipDaily [5]++;
		// With Gift at 0, BonusGift below 4 adds a random jewel, 4 to 9 adds 10 gems and 10 or
		// more adds 6000 coins; BonusGift 6, for example, gives 10 gems. Any other Gift only
		// refreshes the coin text on Win.
		if (GameManager.Gift == 0) {
			if (GameManager.BonusGift < 4) {
				RandomInstance ();
				AddJewelsToList ();
			}
			else if (GameManager.BonusGift < 10) {
				GameManager.totalGem += 10;
			}
			else {
				GameManager.totalCoin += 6000;
			}
		} 
		else {
			Win.SetTextCoinAgain ();
		}
		RequestRewardBasedVideo ();
	}
	public static void AdCallbackhandler (ShowResult result)
	{
		// Only a video watched to its end pays; a skipped or failed one gives nothing.
		if (result != ShowResult.Finished) {
			return;
		}
		// The popup and grant from here repeat the AdMob reward handler, so both networks give the
		// same reward only while the two copies match.
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			MNPopup mnPopup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
			mnPopup.AddAction("Ok", delegate
				{
				});
			mnPopup.AddDismissListener(delegate
				{
				});
			mnPopup.Show();
		} 
		else {
			MNPopup mnPopup = new MNPopup("Congratulations", "The Gift has been received successfully!");
			mnPopup.AddAction("Ok", delegate
				{
				});
			mnPopup.AddDismissListener(delegate
				{
				});
			mnPopup.Show();
		}
		GameManager.MaxClip [4] ++;
		GameManager.MaxClipDaily [5]++;
		if (GameManager.Gift == 0) {
			if (GameManager.BonusGift < 4) {
				RandomInstance ();
				AddJewelsToList ();
			}
			else if (GameManager.BonusGift < 10) {
				GameManager.totalGem += 10;
			}
			else {
				GameManager.totalCoin += 6000;
			}
		} 
		else {
			Win.SetTextCoinAgain ();
		}
	}
	public static void LoadAdFull()
	{
		RequestInterstitial();
	}
	public static void LoadAdVideoRewardFull()
	{
		RequestRewardBasedVideo();
	}
	private static void RandomInstance()
	{
		// Integer Random.Range excludes its upper bound, so BonusGift 0 rolls 5 to 15, 1 rolls 5
		// to 12, 2 rolls 5 to 10 and 3 rolls 1 to 5. Other values keep the previous
		// randomIncrease.
		switch(GameManager.BonusGift)
		{
		case 0:
			randomIncrease = UnityEngine.Random.Range(5,16);
			break;
		case 1:
			randomIncrease = UnityEngine.Random.Range(5,13);
			break;
		case 2:
			randomIncrease = UnityEngine.Random.Range(5,11);
			break;
		case 3:
			randomIncrease = UnityEngine.Random.Range(1, 6);
			break;
		}
	}
	static void AddJewelsToList()
	{
		// The incremented counter becomes the new jewel's first argument, and the bag count read
		// before Add equals the index the jewel then takes in JewelBags.
		GameManager.CountListJewels ++;
		jewelTemplate = DataController.GetInfoJewelBytype (GameManager.BonusGift);
		InfoJewel aNewJewel = InfoJewel.Create (GameManager.CountListJewels ,GameManager.BonusGift,0,randomIncrease,jewelTemplate.priceSell,jewelTemplate.nameJewel,DataController.JewelBags.Count,1);
		DataController.JewelBags.Add(aNewJewel);
	}
}
