/*
 * Loads bought-parcel progress from GameController save slots into boughtParcels, then builds one
 * BoughtParcelContainer per parcel in a horizontal row under objectiveSpot, filling in task,
 * material and vehicle text and picking which panel (mission, materials or done) shows. A parcel
 * counts as finished when currentLevel - 1 >= parcelProgressLevel.Count: with 3 progress levels,
 * levels 1 to 3 are in progress and level 4 is done. Only finished parcels earn income; the static
 * helpers sum or collect it once nextIncomeTime has passed. lastAddedPosition is shared between
 * generation, removal and the swipe limit, so RemoveContainers must run before generating again or
 * new containers are placed after the old ones. Subclasses override IsShowingNotDone to choose
 * between in-progress and finished parcels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParcelsGuiWindow : GuiWindow
{
    public BoughtParcelContainer boughtParcelPrefab;
    public GameObject objectiveSpot;
    /// <summary>
    /// These three panel fields are reassigned inside GenerateBoughtParcels to the panels of the
    /// container being built, so afterwards they point at the last generated container.
    /// </summary>
    public GameObject containerMaterials;
    public GameObject containerMission;
    public GameObject containerInDone;
    public GameObject buyParcelButtonIfNoParcels;

    /// <summary>
    /// Containers created by this window; RemoveContainers destroys them and empties the list.
    /// </summary>
    public List<BoughtParcelContainer> tempBoughtParcelList;
    public List<BoughtParcelContainer> finishedParcels;
    public ParcelsSummaryGuiWindow parcelSummaryGuiWindow;
    public InteractiveGuiObjectSwipe interactiveGuiObjectSwipe;
    
    /// <summary>
    /// Localized prefix shown before the parcel's level number on each container.
    /// </summary>
    public SoLocalizationText currentLevel;
    public SoLocalizationText availableTasks;
    public SoLocalizationText requirements;
    /// <summary>
    /// Localized text that replaces the level label on finished parcels.
    /// </summary>
    public SoLocalizationText done;
    public TextMesh collectCashText;

    public bool testBool = true;

    /// <summary>
    /// World-space x offset for the next container; it grows by 7 per container and is reset to 0
    /// by RemoveContainers.
    /// </summary>
    private int lastAddedPosition;

    [Serializable]
    public class BoughtParcel
    {
        public ParcelAsset parcelAsset;
        public int currentLevel;
        public int saveSlot;
        /// <summary>
        /// Compared with currentLevel: when they are equal the materials for the current level are
        /// paid and the mission panel is shown.
        /// </summary>
        public int currentPaidMaterialsLevel;
        /// <summary>
        /// Parsed from the saved string with GameController.StringToDate.
        /// </summary>
        public DateTime nextIncomeTime;
        
		public BoughtParcel(ParcelAsset parcelAsset, int currentLevel, int saveSlot, int currentPaidMaterialsLevel, DateTime newNextIncomeTime) 
        {
            this.parcelAsset = parcelAsset;
            this.currentLevel = currentLevel;
            this.saveSlot = saveSlot;
            this.currentPaidMaterialsLevel = currentPaidMaterialsLevel;
            this.nextIncomeTime = newNextIncomeTime;
		}
    }

    /// <summary>
    /// Rebuilt from scratch by RefreshBoughParcelList, in ascending slot order.
    /// </summary>
    public List<BoughtParcel> boughtParcels;

    public static ParcelsGuiWindow _instance;

    /// <summary>
    /// Lazily found and cached; FindObjectOfType can also return a ParcelsSummaryGuiWindow, since
    /// that class derives from this one.
    /// </summary>
    public static ParcelsGuiWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ParcelsGuiWindow>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Fills boughtParcels on load so the static income helpers work before the window is ever
    /// activated.
    /// </summary>
    private void Awake()
    {
        RefreshBoughParcelList();
    }

    /// <summary>
    /// Adds the profit without checking availability; IsIncomeAvailable is the check. With a delay
    /// of 30 minutes at 12:00, the next income time becomes 12:30 and is saved as a string under
    /// the same id.
    /// </summary>
    public static void CollectIncome(int id)
    {
        GameController.cash += instance.boughtParcels[id].parcelAsset.parcelProfitPerTurn;
        instance.boughtParcels[id].nextIncomeTime = GameController.GetTimeNow().AddMinutes(instance.boughtParcels[id].parcelAsset.incomeTimeMinutesDelay);

        GameController.SaveParcelNextIncomeTime(id, GameController.DateToString(instance.boughtParcels[id].nextIncomeTime));
    }

    /// <summary>
    /// Sums the per-turn profit of finished parcels whose income time has passed. For example,
    /// finished parcels earning 50 and 80 with only the first ready give 50. It looks the window up
    /// with FindObjectOfType on every call instead of using the cached instance.
    /// </summary>
    public static int GetCollectableBoughtParcelsIncome()
    {
        ParcelsGuiWindow parcelsGuiWindow = FindObjectOfType<ParcelsGuiWindow>();

        int returnCash = 0;

        foreach (BoughtParcel boughtParcel in parcelsGuiWindow.boughtParcels)
        {
            if (boughtParcel.currentLevel - 1 >= boughtParcel.parcelAsset.parcelProgressLevel.Count && 
                boughtParcel.nextIncomeTime < GameController.GetTimeNow())
            {
                returnCash += boughtParcel.parcelAsset.parcelProfitPerTurn;
            }
        }

        return returnCash;
    }

    /// <summary>
    /// Total per-turn profit of all finished parcels, ignoring whether their income time has
    /// passed.
    /// </summary>
    public static int GetBoughtParcelsIncome()
    {
        ParcelsGuiWindow parcelsGuiWindow = FindObjectOfType<ParcelsGuiWindow>();

        int returnCash = 0;

        foreach (BoughtParcel boughtParcel in parcelsGuiWindow.boughtParcels)
        {
            if (boughtParcel.currentLevel - 1 < boughtParcel.parcelAsset.parcelProgressLevel.Count)
            {
                continue;
            }

            returnCash += boughtParcel.parcelAsset.parcelProfitPerTurn;
        }

        return returnCash;
    }

	/// <summary>
	/// Scans a fixed 100 slots, and any slot with progress above 0 counts as bought. The list index
	/// therefore equals the slot number only when every earlier slot is also bought.
	/// </summary>
	public void RefreshBoughParcelList()
	{
		boughtParcels.Clear();

		for (int i = 0; i < 100; ++i)
		{
			int tempParcelMaterialProgress = GameController.GetParcelMaterialProgress(i);
			int tempParcelProgress = GameController.GetParcelProgress(i);
			int tempParcelType = GameController.GetParcelType(i);

			if (tempParcelProgress > 0)
			{
				ParcelAsset tempAsset = null;

				// If several assets share the id, the last one wins; if none matches, tempAsset
				// stays null.
				foreach (ParcelAsset parcel in GameController.instance.parcelList)
				{
					if (parcel.id == tempParcelType)
					{
						tempAsset = parcel;
					}
				}
					

				boughtParcels.Add(new BoughtParcel(tempAsset, tempParcelProgress, i, tempParcelMaterialProgress, GameController.StringToDate(GameController.GetParcelNextIncomeTime(i))));
			}
		}
	}

    /// <summary>
    /// Uses the same condition as GetCollectableBoughtParcelsIncome and keeps looping after the
    /// first match; the result is still just whether any parcel matched.
    /// </summary>
    public static bool IsAnyIncomeAvailable()
    {
        bool isAnyIncomeAvailable = false;
        
        foreach (BoughtParcel boughtParcel in instance.boughtParcels)
        {
            if (boughtParcel.currentLevel-  1 >= boughtParcel.parcelAsset.parcelProgressLevel.Count && 
                boughtParcel.nextIncomeTime < GameController.GetTimeNow())
            {
                isAnyIncomeAvailable = true;
            }
        }

        return isAnyIncomeAvailable;
    }

    /// <summary>
    /// Checks only the time, not whether the parcel is finished; id indexes boughtParcels.
    /// </summary>
    public static bool IsIncomeAvailable(int id)
    {
        if (instance.boughtParcels[id].nextIncomeTime < GameController.GetTimeNow())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True here, so this window lists parcels still in progress; ParcelsSummaryGuiWindow returns
    /// false to list finished ones.
    /// </summary>
    protected virtual bool IsShowingNotDone()
    {
        return true;
    }

    public virtual void GenerateBoughtParcels()
    {
        foreach(BoughtParcel boughtParcel in boughtParcels)
        {
            // The first branch hides finished parcels when in-progress ones are wanted, and the
            // second hides in-progress parcels otherwise.
            if (IsShowingNotDone() && boughtParcel.currentLevel - 1 >= boughtParcel.parcelAsset.parcelProgressLevel.Count) 
            {
                continue;
            }
            else if (!IsShowingNotDone() && boughtParcel.currentLevel - 1 < boughtParcel.parcelAsset.parcelProgressLevel.Count)
            {
                continue;
            }

            List<VehicleAsset> vehicleList = new List<VehicleAsset>();
            List<PartUpgradeAsset> vehicleUpgradeList = new List<PartUpgradeAsset>();
            // Per-parcel lists that keep each vehicle, part upgrade and material from being listed
            // twice.
            List<SoLocalizationText> parcelMaterialsList = new List<SoLocalizationText>();

            BoughtParcelContainer tempBoughtParcelContainer = Instantiate(
             boughtParcelPrefab, 
             objectiveSpot.transform.position +
             new Vector3(lastAddedPosition, 0, 0),
             objectiveSpot.transform.rotation) 
             as BoughtParcelContainer;
            
            tempBoughtParcelList.Add(tempBoughtParcelContainer);

            // Rebinding the panel fields here makes the SetActive calls below act on this
            // container.
            containerInDone = tempBoughtParcelContainer.doneItems;
            containerMaterials = tempBoughtParcelContainer.containerMaterials;
            containerMission = tempBoughtParcelContainer.containerMission;

            tempBoughtParcelContainer.transform.parent = objectiveSpot.transform;
            tempBoughtParcelContainer.parcelName.text = boughtParcel.parcelAsset.parcelName.Text;
            tempBoughtParcelContainer.currentLevel.text = currentLevel.Text + " " + boughtParcel.currentLevel;
            tempBoughtParcelContainer.availableTasks.text = string.Empty;
            tempBoughtParcelContainer.requiredVehiclesText.text = string.Empty;
            tempBoughtParcelContainer.parcelAsset = boughtParcel.parcelAsset;
            tempBoughtParcelContainer.currentDevLevel = boughtParcel.currentLevel;
            // The container keeps the save slot, not the list index.
            tempBoughtParcelContainer.boughtParcelId = boughtParcel.saveSlot;
            tempBoughtParcelContainer.currentPaidMaterialsLevel = boughtParcel.currentPaidMaterialsLevel;
            tempBoughtParcelContainer.parcelGuiWindow = this;

            if (boughtParcel.currentLevel - 1 < boughtParcel.parcelAsset.parcelProgressLevel.Count)
            {
                int exp = 0;
                // Level n uses parcelProgressLevel[n - 1]; for example, level 2 reads element 1.
                foreach (ParcelAsset.PracelProgressLevel.AvailableTask availableTask in boughtParcel.parcelAsset.parcelProgressLevel[boughtParcel.currentLevel - 1].availableTasks)
                {
                    // Experience is summed for every task entry, including repeated ones, while
                    // each description is listed once.
                    exp += availableTask.taskAsset.exp;

                    if (!tempBoughtParcelContainer.taskList.Contains(availableTask.taskAsset))
                    {
                        tempBoughtParcelContainer.availableTasks.text +=  "- " + availableTask.taskAsset.description.Text + "\n";
                    }
                    tempBoughtParcelContainer.taskList.Add(availableTask.taskAsset);

                    if (!vehicleList.Contains(availableTask.taskAsset.requiredVehicle))
                    {
                        vehicleList.Add(availableTask.taskAsset.requiredVehicle);
                    }

                    if (!vehicleUpgradeList.Contains(availableTask.taskAsset.requiredVehiclePart))
                    {
                        vehicleUpgradeList.Add(availableTask.taskAsset.requiredVehiclePart);
                    }

                    foreach (SoLocalizationText material in availableTask.taskAsset.requiredMaterial)
                    {
                        if (!parcelMaterialsList.Contains(material))
                        {
                            tempBoughtParcelContainer.requiredMaterialsText.text += material.Text + " \n";
                            parcelMaterialsList.Add(material);
                        }
                    }
                }

                // Shows 1.5 times the summed experience, rounded up: tasks worth 10 and 15 give
                // 37.5, shown as 38 EXP.
                tempBoughtParcelContainer.expText.text = Mathf.CeilToInt(exp * 1.5f) + " EXP";
            }
            else
            {
                tempBoughtParcelContainer.inProgressItems.SetActive(false);
                tempBoughtParcelContainer.availableTasks.text = "\n";
            }
            
            // Vehicles and part upgrades that are not purchased are wrapped in red rich-text color
            // tags.
            foreach (VehicleAsset vehicle in vehicleList)
            {
                if (!vehicle.isPurchased)
                {
                    tempBoughtParcelContainer.requiredVehiclesText.text += "<color=red>";
                }

                tempBoughtParcelContainer.requiredVehiclesText.text += "- " + vehicle.vehicleName.Text + string.Empty;

                if (!vehicle.isPurchased)
                {
                    tempBoughtParcelContainer.requiredVehiclesText.text += "</color>";
                }

                PartUpgradeAsset partUpgradeAsset = null;
                
                // If several of the vehicle's upgrades are required, the last one in upgradeList
                // is shown.
                foreach (PartUpgradeAsset partUpgrade in vehicle.upgradeList)
                {
                    if (vehicleUpgradeList.Contains(partUpgrade))
                    {
                        partUpgradeAsset = partUpgrade;
                    }
                }

                if (partUpgradeAsset != null)
                {
                    if (!partUpgradeAsset.isPurchased)
                    {
                        tempBoughtParcelContainer.requiredVehiclesText.text += "<color=red>";
                    }

                    tempBoughtParcelContainer.requiredVehiclesText.text += " [" + partUpgradeAsset.partName.Text + "]";
                    
                    if (!partUpgradeAsset.isPurchased)
                    {
                        tempBoughtParcelContainer.requiredVehiclesText.text += "</color>";
                    }
                }

                tempBoughtParcelContainer.requiredVehiclesText.text += "\n";
            }

			// Equal levels mean the materials are paid, so the mission panel shows; otherwise the
			// materials panel shows and the investing tutorial is triggered.
			if (boughtParcel.currentPaidMaterialsLevel == boughtParcel.currentLevel)
            {
                containerMission.SetActive(true);
                containerMaterials.SetActive(false);
                containerInDone.SetActive(false);
            }
            else
            {
                containerMission.SetActive(false);
                containerMaterials.SetActive(true);
                containerInDone.SetActive(false);

                TutorialGuiWindow.DisplayTutorial("ParcelsInvest");
            } 

            // Runs after the paid/unpaid choice so that a finished parcel always ends up on the
            // done panel with its level label replaced.
            if (boughtParcel.currentLevel -  1 >= boughtParcel.parcelAsset.parcelProgressLevel.Count)
            {
                containerMission.SetActive(false);
                containerMaterials.SetActive(false);
                containerInDone.SetActive(true);

                tempBoughtParcelContainer.currentLevel.text = done.Text;
            }

            if (tempBoughtParcelList.Count == 0)
            {
                buyParcelButtonIfNoParcels.SetActive(true);
            }
            else
            {
                buyParcelButtonIfNoParcels.SetActive(false);
            }

            // Each container is 7 units to the right of the previous one.
            lastAddedPosition += 7;
        }      
    }

    public override void OnActivate()
    {
        base.OnActivate();

        // Containers are not removed here; OnDeactivateFast removes them, so each activation
        // starts from an empty row.
        RefreshBoughParcelList();

        GenerateBoughtParcels();

        TutorialGuiWindow.DisplayTutorial("ParcelGetMore");

        // Lets the row scroll to its last container: with 3 parcels, lastAddedPosition is 21 and
        // xMin becomes -15.
        interactiveGuiObjectSwipe.xMin = -lastAddedPosition + 6;
    }

	public override void OnDeactivateFast()
	{
		base.OnDeactivateFast();

		RemoveContainers();
	}

	public void RemoveContainers()
	{
		foreach (BoughtParcelContainer boughtParcelContainer in tempBoughtParcelList)
		{
			Destroy(boughtParcelContainer.gameObject);
		}

		tempBoughtParcelList.Clear();

		// Resetting the offset makes the next generation start again at objectiveSpot.
		lastAddedPosition = 0;
	}

    public void RefreshWindow()
    {
        // Order matters: removing first resets the offset and drops the old containers before the
        // list is reloaded and the row is rebuilt.
        RemoveContainers();

        RefreshBoughParcelList();

        GenerateBoughtParcels();

        interactiveGuiObjectSwipe.xMin = -lastAddedPosition + 6;
    }
}
