/*
 * Fills the city project panel from the CityProjectsController in the scene each time the window
 * opens. It shows either the active project's parcel name, cash and experience rewards and days
 * left, or a no-projects message.
 */
using UnityEngine;

public class CityProjectsGuiWindow : GuiWindow {

	public TextMesh parcelTypeText;
	public TextMesh rewardCashText;
	public TextMesh rewardExpText;
	public TextMesh finishInText;
	public GameObject resumeButton;
	
	public SoLocalizationText buildaLocalizedText;
	public SoLocalizationText daysLeftInLocalizedText;
	public SoLocalizationText noProjectsLocalizedText;
	
	protected override void GuiStart ()
	{
		
	}
	
	protected override void GuiUpdate ()
	{
		
	}
	
	public override void OnDeactivate ()
	{
		base.OnDeactivate();
	}
	
	public override void OnActivate ()
	{
		base.OnActivate();
		TutorialGuiWindow.DisplayTutorial("CityProjects");
		CityProjectsController cpc = FindObjectOfType<CityProjectsController>();
		// Reads the state that CityProjectsController.Start has already updated and saved, so that
		// controller must exist in the scene.
		if(cpc.projectParcelType >= 0){
			ParcelAsset pa = GameController.GetParcelList()[cpc.projectParcelType];
			
			parcelTypeText.text = buildaLocalizedText.Text + ": " + pa.parcelName.Text;
			// The rich-text quad tag draws an inline icon from material slot 1 in front of the
			// amount.
			rewardCashText.text = "<quad material=1 size=25 x=0 y=0 width=1 height=1/> " + pa.parcelCashAward.ToString();
			rewardExpText.text = pa.parcelExperienceAward.ToString() + " EXP" ;
			
			// Example: deadline day 30 and current day 27 show 3; on the deadline day itself it
			// shows 0.
			finishInText.text = daysLeftInLocalizedText.Text + ": " + (cpc.projectDeadlineDay - GameController.day).ToString();
			
		}else{
			parcelTypeText.text = noProjectsLocalizedText.Text;
			rewardCashText.text = string.Empty;
			rewardExpText.text = string.Empty; 
			finishInText.text = string.Empty;
			// With no project to resume, the resume button is hidden.
			resumeButton.SetActive(false);
		}
	}
	
	
}
