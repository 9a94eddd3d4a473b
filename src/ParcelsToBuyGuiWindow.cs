/*
 * Builds one ParcelContainer for each parcel asset that GameController offers, placed 7 units
 * apart along x under objectiveSpot. Each container shows the price, the profit per turn and every
 * vehicle needed by any task on any level, with unavailable vehicles in red. Activation builds the
 * row and sets the swipe limit, and OnDeactivateFast destroys the row and resets the offset, so
 * the two calls must alternate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParcelsToBuyGuiWindow : GuiWindow
{
    public ParcelContainer parcelPrefab;
    public GameObject objectiveSpot;
    public List<ParcelContainer> tempParcelList;
    public SoLocalizationText profitPerTurn;

    public InteractiveGuiObjectSwipe interactiveGuiObjectSwipe;


    /// <summary>
    /// x offset for the next container, reset to 0 on deactivation.
    /// </summary>
    private int lastAddedPosition;

    public void GenerateToBuyParcels()
    {
        foreach (ParcelAsset parcelAsset in GameController.GetParcelList())
        {
            ParcelContainer tempParcelContainer = Instantiate(
           parcelPrefab, 
           objectiveSpot.transform.position +
           new Vector3(lastAddedPosition, 0, 0),
           objectiveSpot.transform.rotation) 
           as ParcelContainer;

            List<TaskAsset> taskList = new List<TaskAsset>();
            List<VehicleAsset> vehicleList = new List<VehicleAsset>();
        
            tempParcelContainer.transform.parent = objectiveSpot.transform;
            tempParcelContainer.parcelName.text = parcelAsset.parcelName.Text;
            tempParcelContainer.parcelPrice.text = string.Empty + parcelAsset.parcelPrice;
            // The rich-text quad tag draws an inline image from the TextMesh's second material in
            // front of the profit number.
            tempParcelContainer.parcelProfitPerTurn.text = "<quad material=1 size=33 x=0 y=0 width=1 height=1/> " + parcelAsset.parcelProfitPerTurn;
            tempParcelContainer.parcelAsset = parcelAsset;

            tempParcelList.Add(tempParcelContainer);

            // Collects distinct tasks across all progress levels first, then distinct required
            // vehicles from those tasks.
            foreach (ParcelAsset.PracelProgressLevel level in parcelAsset.parcelProgressLevel)
            {
                foreach (ParcelAsset.PracelProgressLevel.AvailableTask availableTask in level.availableTasks)
                {
                    if (!taskList.Contains(availableTask.taskAsset))
                    {
                        taskList.Add(availableTask.taskAsset);
                    }
                }
            }

            foreach (TaskAsset task in taskList)
            {
                if (!vehicleList.Contains(task.requiredVehicle))
                {
                    vehicleList.Add(task.requiredVehicle);
                }
            }

            foreach (VehicleAsset vehicle in vehicleList)
            {
                // Colours by isAvailable, whereas the bought-parcel window colours by isPurchased.
                if (!vehicle.isAvailable)
                {
                    tempParcelContainer.requiredVehiclesText.text += "<color=red>";
                }

                tempParcelContainer.requiredVehiclesText.text += "- " + vehicle.vehicleName.Text;

                if (!vehicle.isAvailable)
                {
                    tempParcelContainer.requiredVehiclesText.text += "</color>";
                }
                tempParcelContainer.requiredVehiclesText.text += "\n";   
            }

            lastAddedPosition += 7;
        }
    }

    public override void OnActivate()
    {
        base.OnActivate();

        GenerateToBuyParcels();

        // With 4 parcels, lastAddedPosition is 28 and xMin becomes -22.
        interactiveGuiObjectSwipe.xMin = -lastAddedPosition + 6;

        TutorialGuiWindow.DisplayTutorial("ParcelsToBuy");
    }

    public override void OnDeactivateFast()
    {
        base.OnDeactivateFast();
        
        foreach (ParcelContainer parcel in tempParcelList)
        {
            Destroy(parcel.gameObject);
        }

        tempParcelList.Clear();

        lastAddedPosition = 0;
    }
}
