using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface defines the methods for banner to be called from Unity.
    // For more details, refer to the native counterpart header files.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a new banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad on the banner view.
        void LoadAd(AdRequest request);

        // Shows the banner view.
        void ShowBannerView();

        // Hides the banner view.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
