/*
 * Reuses the parcel window but lists only finished parcels, adding a helper that collects income
 * from every container showing its collect button.
 */
using UnityEngine;

public class ParcelsSummaryGuiWindow : ParcelsGuiWindow 
{
	protected override bool IsShowingNotDone()
	{
        return false;
	}

	private void CollectAll()
	{
		foreach (BoughtParcelContainer boughtParcelContainer in tempBoughtParcelList)
		{
			if (boughtParcelContainer.collectButton.activeSelf)
			{
				boughtParcelContainer.OnCollectMoneyButtonClick();
			}
		}
	}
}
