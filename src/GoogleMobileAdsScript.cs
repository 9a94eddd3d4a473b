/*
 * Requests and shows Google Mobile Ads interstitials once GameController.day is past 2, with at
 * most one request every 600 seconds. Start checks the shared timer and calls OnShowBanner, which
 * builds a fresh interstitial through RequestInterstitial. The loaded callback then shows the ad
 * at once through ShowInterstitial. Every ad request is built by createAdRequest, and the other
 * callbacks only log.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GoogleMobileAdsScript : MonoBehaviour {
	public string adUnitIdAndroid = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	public string adUnitIdIOS = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	public string adUnitBannerIdAndroid = string.Empty;
	public string adUnitBannerIdIOS = string.Empty;
	private BannerView bannerView;
	private InterstitialAd interstitial;
	/// <summary>
	/// GoogleMobileAdsHandler writes this through OutputMessage after an in-app purchase; the
	/// property has no getter, so code outside this class cannot read it.
	/// </summary>
	private static string outputMessage = string.Empty;
	public static string OutputMessage {
		set { outputMessage = value; }
	}

	/// <summary>
	/// Static, so the cooldown carries across instances and scene loads; it holds the earliest
	/// Time.time at which Start may request again.
	/// </summary>
	private static float lastAdTime;

	private bool runUnityAds;

	private void OnShowBanner() {
		RequestInterstitial();
	}

	private void Start() {
		// Example: on day 3, a Start at Time.time 100 sets lastAdTime to 700; another Start at 400
		// skips, and one at 800 requests again. The timer moves forward even when runUnityAds
		// stops the request.
		if (GameController.day > 2 && lastAdTime <= Time.time) {
			if (!runUnityAds) {
				OnShowBanner();
			}
			lastAdTime = Time.time + 600;
		}
	}
	
	private void RequestBanner ()
	{
		
		bannerView = new BannerView (adUnitBannerIdAndroid, AdSize.SmartBanner, AdPosition.Top);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		bannerView.LoadAd (createAdRequest ());
	}

	private void RequestInterstitial ()
	{
		// A new ad object is built on each call. The handlers and the purchase handler are
		// attached before LoadAd, so they are in place when the load result arrives; purchases
		// offered inside the ad go to GoogleMobileAdsHandler.
		interstitial = new InterstitialAd (adUnitIdAndroid);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		GoogleMobileAdsHandler inAppPurchaseHandler = new GoogleMobileAdsHandler ();
		interstitial.SetInAppPurchaseHandler (inAppPurchaseHandler);

		interstitial.LoadAd (createAdRequest ());
	}
	
	private AdRequest createAdRequest ()
	{
		// Each request marks the simulator and the listed device identifier as test devices, so
		// those devices get test ads instead of live ones.
		return new AdRequest.Builder ()
				.AddTestDevice("SIMULATOR")
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.Build ();
	}
	
	private void ShowInterstitial ()
	{
		// Shows only an ad that has finished loading; otherwise it just logs and does not retry.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			print ("Interstitial is not ready yet.");
		}
	}
	
	#region Banner callback handlers

	public void HandleAdLoaded (object sender, EventArgs args)
	{
		print ("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleFailedToReceiveAd event received with message: "
							+ args.Message);
		// Raised when an ad fails to load into the banner view.
	}
	
	public void HandleAdOpened (object sender, EventArgs args)
	{
		print ("HandleAdOpened event received");
		// Raised when the ad is displayed full screen.
	}
	
	void HandleAdClosing (object sender, EventArgs args)
	{
		print ("HandleAdClosing event received");
		// Raised when the ad is about to return to the application.
	}
	
	public void HandleAdClosed (object sender, EventArgs args)
	{
		print ("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication (object sender, EventArgs args)
	{
		print ("HandleAdLeftApplication event received");
	}
	
	#endregion
	
	#region Interstitial callback handlers
	
	public void HandleInterstitialLoaded (object sender, EventArgs args)
	{
		// Because the ad is shown from the load callback, each loaded interstitial appears as soon
		// as it arrives, with no separate trigger.
		ShowInterstitial ();
		print ("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleInterstitialFailedToLoad event received with message: "
							+ args.Message);
	}
	
	public void HandleInterstitialOpened (object sender, EventArgs args)
	{
		print ("HandleInterstitialOpened event received");

		// Raised when the ad is displayed full screen.
	}
	
	void HandleInterstitialClosing (object sender, EventArgs args)
	{
		print ("HandleInterstitialClosing event received");
		// Raised when the ad is about to return to the application.
	}
	
	public void HandleInterstitialClosed (object sender, EventArgs args)
	{
		print ("HandleInterstitialClosed event received");

	}
	
	public void HandleInterstitialLeftApplication (object sender, EventArgs args)
	{
		print ("HandleInterstitialLeftApplication event received");
	}
	
	#endregion
}
