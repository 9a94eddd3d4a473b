// Stand-in for the Google Mobile Ads plug-in (banner and interstitial ads). There is no ad network
// here: LoadAd reports AdFailedToLoad with a message saying so, and no ad is ever loaded or shown.
using System;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice (string deviceId) { return this; }
			public AdRequest Build () { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	// The events both ad kinds raise; only AdFailedToLoad ever fires here.
	public abstract class AdEvents {
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public void LoadAd (AdRequest request) {
			AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad network: this build has no ad service." });
		}
	}

	public class BannerView : AdEvents {
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {}
	}

	public class InterstitialAd : AdEvents {
		public InterstitialAd (string adUnitId) {}
		public void SetInAppPurchaseHandler (IInAppPurchaseHandler handler) {}
		public bool IsLoaded () { return false; }
		public void Show () {}
	}
}
