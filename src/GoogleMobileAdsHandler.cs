using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsHandler :  IInAppPurchaseHandler {
    private readonly string[] validSkus = { "android.test.purchased" };
    
    public string AndroidPublicKey {
        get { return null; }
    }
    
    /// <summary>
    /// If the purchase is valid, acknowledge it and show the user a message.
    /// </summary>
    public void OnInAppPurchaseFinished( IInAppPurchaseResult result ) {
        result.FinishPurchase();
        GoogleMobileAdsScript.OutputMessage = "Purchase Succeeded! Credit user here.";
    }

    public bool IsValidPurchase( string sku ) {
        foreach( string validSku in validSkus ) {
            if( sku == validSku ) {
                return true;
            }
        }
        return false;   // An invald Sku was attempted to be purchased.
    }
}
