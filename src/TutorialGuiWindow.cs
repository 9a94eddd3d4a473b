/*
 * Shows one tutorial panel at a time, chosen by key. A tutorial appears only from its activation
 * day onward and only while PlayerPrefs has not marked it as seen. The static currentTutorial is
 * shared by all callers. The mask and text are shown in LateUpdate after OnActivate has run. The
 * tutorial closes when the player clicks an interactive object, if that element allows it, or when
 * another window calls one of the Disable methods.
 */
using UnityEngine;

public class TutorialGuiWindow : GuiWindow {
	
	[System.Serializable]
	public class TutorialElement{
		public SoLocalizationText tutorialText;
		public string tutorialKey = string.Empty;
		public bool disableOnInteractiveMouseClick = true;
		public int activatedOnDay = 1;
		public GameObject tutorialMask;
	}
	
	public static TutorialElement currentTutorial = null;
	
	public static void DisplayTutorial(string tutorialKey){
		
		TutorialGuiWindow tgw = FindObjectOfType<TutorialGuiWindow>();
		// Only one tutorial can be active, and a random wait of up to one second between attempts
		// stops several windows from competing for it on the same frame.
		if(currentTutorial == null && nextTutorialCall < Time.time)
		{
			nextTutorialCall = Time.time + Random.Range(0,1f);
			foreach(TutorialElement te in tgw.tutorialElements){
				// The PlayerPrefs key is "tutorial " plus the element key; a stored 1 marks it as
				// seen.
				if(tutorialKey == te.tutorialKey && GameController.day >= te.activatedOnDay && PlayerPrefs.GetInt("tutorial " + te.tutorialKey, 0) == 0){
					currentTutorial = te;
					tgw.tutorialPending = true;
					tgw.OnActivate();
					break;
				}
			}
		}
	}
	
	void LateUpdate()
	{
		// Waits until LateUpdate so the mask is turned on after the window's own activation for
		// this frame.
		if(tutorialPending){
			tutorialPending = false;
			if(currentTutorial != null){
				currentTutorial.tutorialMask.SetActive(true);
			
				TutorialGuiWindow tgw = FindObjectOfType<TutorialGuiWindow>();
				tgw.tutorialTextMesh.text = currentTutorial.tutorialText.Text;
			}
		}
	}
	
	public static void DisableTutorialOnSceneEnd(){
		if(currentTutorial != null){
			DisableTutorial();
		}
	}
	
	public static void DisableTutorialOnInteractiveClick(){
		// Only elements with disableOnInteractiveMouseClick set close on a world click.
		if(currentTutorial != null && currentTutorial.disableOnInteractiveMouseClick){
			Debug.Log(currentTutorial.tutorialKey);
			DisableTutorial();
		}
	}
	
	public void NoAction(){
		//for gui button click
	}
	
	public static void DisableTutorial(){
		// Expects currentTutorial to be set, since its key is read before any null check.
		PlayerPrefs.SetInt("tutorial "+currentTutorial.tutorialKey,1);
		DisableTutorialNoSave();
	}
	
	/// <summary>
	/// Closes without saving, so the tutorial can appear again next time; SummaryGuiWindow uses
	/// this.
	/// </summary>
	public static void DisableTutorialNoSave(){ 
		if(currentTutorial != null){
			currentTutorial.tutorialMask.SetActive(false);
			currentTutorial = null;
			
			TutorialGuiWindow tw = FindObjectOfType<TutorialGuiWindow>();
			tw.OnDeactivateFast();
		}
		
	}
	
	bool tutorialPending;
	static float nextTutorialCall;
	
	void OnEnable(){
		// Subscribes only while enabled so the static event holds no handler for a disabled
		// window.
		InteractiveCamera.OnMouseClickInteractiveEvent+= DisableTutorialOnInteractiveClick;
	}
	
	void OnDisable(){
		InteractiveCamera.OnMouseClickInteractiveEvent-= DisableTutorialOnInteractiveClick;
	}
	
	
	public TextMesh tutorialTextMesh;
	
	public TutorialElement[] tutorialElements;
}
