/*
 * Drives in-app purchases through the GoogleIAB plugin. Start initializes it with the license key,
 * and the plugin events are wired only while the component is enabled. A purchase request is
 * consumed as soon as it succeeds, and a successful consume triggers OnConsumeEnded, which grants
 * cc or marks a vehicle purchased; any failure just hides loadingCollider. In debug mode every
 * request uses the test product, and its consume grants testPackAmount.
 */
using UnityEngine;

public class ShopItemsSystem : MonoBehaviour 
{
	public GameObject loadingCollider;

    public TextMesh pack1ObjectText;

    public TextMesh pack2ObjectText;
    public TextMesh pack3ObjectText;
    public TextMesh pack4ObjectText;
    public TextMesh forkliftObjectText;
    public TextMesh excavatorObjectText;
    public TextMesh craneObjectText;

    public string androidRSAkey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public string androidPackId1 = "com.dranoria.ccpack1";
    public string androidPackId2 = "com.dranoria.ccpack2";
    public string androidPackId3 = "com.dranoria.ccpack3";
    public string androidPackId4 = "com.dranoria.ccpack4";

    public string iosPackId1 = string.Empty;
    public string iosPackId2 = string.Empty;
    public string iosPackId3 = string.Empty;
    public string iosPackId4 = string.Empty;
    public string iosMachineForklift = string.Empty;
    public string iosMachineExcavator = string.Empty;
    public string iosMachineCrane = string.Empty;

    /// <summary>
    /// Amount of cc granted by each pack.
    /// </summary>
    public int packAmount1 = 100;
    public int packAmount2 = 300;
    public int packAmount3 = 700;
    public int packAmount4 = 1000;
    public int testPackAmount = 1000;

    public static ShopItemsSystem _instance;

    /// <summary>
    /// Lazily found and cached; the static methods all go through it.
    /// </summary>
    public static ShopItemsSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ShopItemsSystem>();
            }

            return _instance;
        }
    }

	void Start () 
    {
        GoogleIAB.init( androidRSAkey );
	}

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps handlers from being added twice
        // when the component is re-enabled.
        GoogleIAB.purchaseSucceededEvent += ConsumeItem;
        GoogleIAB.purchaseFailedEvent += OnConsumeError;
        GoogleIAB.consumePurchaseSucceededEvent += OnConsumeEnded;
        GoogleIAB.consumePurchaseFailedEvent += OnConsumeError;
    }

    void OnDisable()
    {
        GoogleIAB.purchaseSucceededEvent -= ConsumeItem;
        GoogleIAB.purchaseFailedEvent -= OnConsumeError;
        GoogleIAB.consumePurchaseSucceededEvent -= OnConsumeEnded;
        GoogleIAB.consumePurchaseFailedEvent -= OnConsumeError;
    }

    public static void PurchasePack1()
    {
        PurchaseItem(instance.androidPackId1);
    }

    public static void PurchasePack2()
    {
        PurchaseItem(instance.androidPackId2);
    }

    public static void PurchasePack3()
    {
        PurchaseItem(instance.androidPackId3);
    }   

    public static void PurchasePack4()
    {
        PurchaseItem(instance.androidPackId4);
    }

    public static void PurchaseForklift()
    {
    }

    public static void PurchaseExcavator()
    {
    }   

    public static void PurchaseCrane()
    {
    }       

    public static void PurchaseItem(string purchaseId)
    {
       if (GameController.instance.isDebug)
        {
            // Debug builds always request the test product, whatever id was passed in.
            GoogleIAB.purchaseProduct( "android.test.purchased" );
        }
        else
        {
            GoogleIAB.purchaseProduct( purchaseId );
        }
    }

    public static void OnConsumeEnded(string purchaseId)
    {
        // Hides the loading blocker once the purchase flow ends.
        instance.loadingCollider.SetActive(false);

        if (purchaseId == instance.androidPackId1 || purchaseId == instance.iosPackId1)
        {
            GameController.cc += instance.packAmount1;
        }

        if (purchaseId == instance.androidPackId2 || purchaseId == instance.iosPackId2)
        {
            GameController.cc += instance.packAmount2;
        }

        if (purchaseId == instance.androidPackId3 || purchaseId == instance.iosPackId3)
        {
            GameController.cc += instance.packAmount3;
        }
            
        if (purchaseId == instance.androidPackId4 || purchaseId == instance.iosPackId4)
        {
            GameController.cc += instance.packAmount4;
        }

        if (purchaseId == instance.iosMachineForklift)
        {
            // Saves the vehicle as owned and also sets the in-memory flag, so the change shows
            // without reloading the vehicle list.
            GameController.SaveVehicleState(1);
            foreach (VehicleAsset vehicle in GameController.GetVehicleList())
            {
                if (vehicle.id == 1)
                {
                    vehicle.isPurchased = true;
                }
            }
        }

        if (purchaseId == instance.iosMachineExcavator)
        {
            GameController.SaveVehicleState(2);
            foreach (VehicleAsset vehicle in GameController.GetVehicleList())
            {
                if (vehicle.id == 2)
                {
                    vehicle.isPurchased = true;
                }
            }
        }

        if (purchaseId == instance.iosMachineCrane)
        {
            GameController.SaveVehicleState(3);
            foreach (VehicleAsset vehicle in GameController.GetVehicleList())
            {
                if (vehicle.id == 3)
                {
                    vehicle.isPurchased = true;
                }
            }
        }
  
		// The test grant applies only while debug mode is still on.
		if (purchaseId == "android.test.purchased" && GameController.instance.isDebug)
		{
            GameController.cc += instance.testPackAmount;
		}
    }

    public static void OnConsumeError(string error)
    {
        instance.loadingCollider.SetActive(false);
    }
    
    public static void ConsumeItem(string purchaseId)
    {
        // Consuming right after purchase lets the same pack be bought again.
        GoogleIAB.consumeProduct(purchaseId);
    }

    public static void RestoreCompletedTransactions()
    {
    }
}
