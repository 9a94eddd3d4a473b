/*
 * Shows the end-of-contract results and applies them. In a plain contract, meaning no current
 * parcel, it adds up task cash and experience, applies the bonus multipliers, pays the player and
 * then plays a timed cutscene that fills the experience bar. In a parcel run it gives one and a
 * half times the task experience, moves the parcel up one level and flags a finished parcel. Both
 * paths grant the level-up currency reward, reset both bonus multipliers to 1 and save. The
 * Cutscene coroutine reads expSum and the updated GameController.experience, so the rewards must
 * be applied before it runs.
 */
using UnityEngine;
using System.Collections;

public class SummaryGuiWindow : GuiWindow
{
	public GameObject contractSummary;
	public GameObject levelUpParticle;
	public GameObject parcelUpParticle;
	public GameObject expParticle;
	public TextMesh expGainedParcelText;
	public TextMesh expGainedText;
	public TextMesh cashGainedText;
	public GameObject levelUpText;
	public GameObject parcelSummary;
	public GameObject expBar;
	public AudioClip contractDoneSound;
	public AudioClip summarySound;
	public AudioClip clickSound;
	public AudioClip levelUpSound;
	
	public TextMesh currentCashText;
	public TextMesh currentLevelText;
	public TextMesh nextLevelText;
	public TextMesh currentExpText;
	public TextMesh levelUpCCAmountText;
	
	/// <summary>
	/// Set in OnActivate and read later by Cutscene to rebuild the experience total from before the
	/// rewards.
	/// </summary>
	int expSum = 0;

	public override void OnActivate ()
	{
		// Sets activated without calling base.OnActivate; the coroutines below start the fade-in
		// themselves after a delay.
		activated = true;
		TutorialGuiWindow.DisableTutorialNoSave();
		AudioSourceController.FadeOutMusic();
		// A null currentParcel marks a normal contract; any other value marks a parcel run.
		if(StageController.currentParcel == null){
			contractSummary.SetActive(true);
			parcelSummary.SetActive(false);
			
			expSum = 0;
			int cashSum = 0;
			foreach(TaskAsset task in StageController.lastTasksInContract){
				expSum += task.exp;
				cashSum += task.reward;
			}
			// Each multiplier is 1 unless a bonus contract raised it. Example: tasks worth 40 and
			// 60 cash with a multiplier of 2 pay 200.
			cashSum = cashSum * GameController.bonusTaskCashMultiply;
			expSum = expSum * GameController.bonusTaskExpMultiply;
			
			// Using a doubled bonus starts a 30-minute wait, because TaskGuiWindow offers the
			// bonus only after the saved time has passed.
			if(TaskGuiWindow.IsBonusContractAvailable() && GameController.bonusTaskCashMultiply > 1){
				GameController.SaveBonusContractTime(GameController.DateToString(GameController.GetTimeNow().AddMinutes(30)));
			}
			
			if(TaskGuiWindow.IsBonusExpAvailable() && GameController.bonusTaskExpMultiply > 1){
				GameController.SaveBonusExpTime(GameController.DateToString(GameController.GetTimeNow().AddMinutes(30)));
			}
			
			
			cashGainedText.text = "<quad material=1 size=26 x=0 y=0 width=1 height=1/> " + cashSum.ToString();
			expGainedText.text = expSum.ToString() + " EXP";
			
			GameController.cash += cashSum;
			GameController.AddExperience(expSum);
			
			currentCashText.text = "<quad material=1 size=26 x=0 y=0 width=1 height=1/> " + GameController.cash.ToString();
			// Experience before this reward, found by subtracting the gain just added by
			// AddExperience.
			int expFromBefore = GameController.experience-expSum;
			currentExpText.text = (GameController.LevelToExperience(GameController.level+1)-expFromBefore).ToString() + "xp";
			currentLevelText.text = GameController.ExperienceToCurrentLevel(expFromBefore).ToString() + "lvl";
			nextLevelText.text = (GameController.ExperienceToCurrentLevel(expFromBefore)+1).ToString() + "lvl";
			// Bar width is the fraction of the current level already earned. Example: a level
			// starting at 100 with the next at 200 and 150 earned gives 0.5.
			expBar.transform.localScale = new Vector3( (float)(expFromBefore - GameController.LevelToExperience(GameController.ExperienceToCurrentLevel(expFromBefore))) / (float)( GameController.LevelToExperience(GameController.ExperienceToCurrentLevel(expFromBefore)+1)-GameController.LevelToExperience(GameController.ExperienceToCurrentLevel(expFromBefore))),1,1);
			// Gaining a level here gives the level-up currency once and flags the lobby to show
			// the new unlocks.
			if(GameController.ExperienceToCurrentLevel(GameController.experience) > GameController.ExperienceToCurrentLevel(expFromBefore))
			{
				LobbyController.levelUpUnlocksNoticePending = true;
				GameController.cc += GameController.instance.levelUpCCAmount;
			}
			
			// Started by name so the string must match the coroutine method exactly.
			StartCoroutine("Cutscene");
		}else{
			
			expSum = 0;
			foreach(TaskAsset task in StageController.lastTasksInContract){
				expSum += task.exp;
			}
			// Parcel runs get 1.5 times the task experience, rounded up. Example: 7 becomes 10.5,
			// then 11.
			expSum = Mathf.CeilToInt(expSum*1.5f);
			GameController.AddExperience(expSum);
			
			expGainedParcelText.text = expSum.ToString() + " EXP";
			int expFromBefore = GameController.experience-expSum;
			Debug.Log("exp sum " + expSum);
			contractSummary.SetActive(false);
			parcelSummary.SetActive(true);
			// Stores the next level as the parcel's progress; the check below compares the level
			// that was being played with the level count.
			GameController.SaveParcelProgress(StageController.currentParcelId,StageController.currentParcelLevel+1);
			AudioSourceController.PlaySound2D(contractDoneSound);
			Instantiate(parcelUpParticle,transform.position,transform.rotation);
			// Reaching the last level marks the parcel finished. CityProjectsController reads
			// finishedParcelType on its next Start to pay a matching project.
			if(StageController.currentParcelLevel >= StageController.currentParcel.parcelProgressLevel.Count){
				LobbyController.parcelFinishedPending = true;
				StageController.finishedParcelType = StageController.currentParcel.id;
			}
			
			if(GameController.ExperienceToCurrentLevel(GameController.experience) > GameController.ExperienceToCurrentLevel(expFromBefore))
			{
				LobbyController.levelUpUnlocksNoticePending = true;
				GameController.cc += GameController.instance.levelUpCCAmount;
			}
			
			StartCoroutine("CutsceneParcel");
		}
		
		
		LobbyController.summaryPending = true;
		// Bonus multipliers last for one contract only, so they are reset before saving.
		GameController.bonusTaskCashMultiply = 1;
		GameController.bonusTaskExpMultiply = 1;
		GameController.Save();
	}
	
	/// <summary>
	/// Opens the parcel summary after a short 0.2 s delay; there is no animated counting here.
	/// </summary>
	IEnumerator CutsceneParcel(){
		yield return new WaitForSeconds(0.2f);
		// Moves the window to y 0 and starts the same fade-in that the base window would run.
		transform.localPosition = new Vector3(transform.localPosition.x,0,transform.localPosition.z);
		state = FadeStates.fadeIn;
		endFadeTime = Time.time + fadeTime;
		for(int i = 0; i< windowElements.Count;i++)
		{
			windowElements[i].OnStartFadeIn();
		}
	}
	
	IEnumerator Cutscene(){
		
		yield return new WaitForSeconds(1.2f);
		transform.localPosition = new Vector3(transform.localPosition.x,0,transform.localPosition.z);
		state = FadeStates.fadeIn;
		endFadeTime = Time.time + fadeTime;
		for(int i = 0; i< windowElements.Count;i++)
		{
			windowElements[i].OnStartFadeIn();
		}
		// Same value as in OnActivate, rebuilt from the shared expSum.
		int expFromBefore = GameController.experience-expSum;
		
		currentExpText.text = "";
		yield return new WaitForSeconds(1.2f);
		AudioSourceController.PlaySound2D(contractDoneSound);
		AudioSourceController.PlaySound2D(summarySound);
		cashGainedText.animation.Play();
		
		yield return new WaitForSeconds(0.8f);
		AudioSourceController.PlaySound2D(summarySound);
		
		currentCashText.animation.Play();
		
		Instantiate(expParticle,transform.position,transform.rotation);
		yield return new WaitForSeconds(0.8f);
		
		AudioSourceController.PlaySound2D(summarySound);
		Instantiate(expParticle,transform.position,transform.rotation);
		expGainedText.animation.Play();
		
		yield return new WaitForSeconds(0.8f);
		
		// The bar fills in about 20 steps. Example: expSum 130 gives a step of 6, so about 22
		// ticks at 0.05 s each; a step is never below 1.
		int expAddSize = Mathf.Max(1, expSum / 20);
		// The level labels and bar are redrawn at each step, so crossing a level boundary shows up
		// while the bar fills.
		for(int a = expFromBefore; a < GameController.experience; a+= expAddSize)
		{
			currentExpText.text = "";
			currentLevelText.text = GameController.ExperienceToCurrentLevel(a).ToString() + "lvl";
			nextLevelText.text = (GameController.ExperienceToCurrentLevel(a)+1).ToString() + "lvl";
			expBar.transform.localScale = new Vector3( (float)(a - GameController.LevelToExperience(GameController.ExperienceToCurrentLevel(a))) / (float)( GameController.LevelToExperience(GameController.ExperienceToCurrentLevel(a)+1)-GameController.LevelToExperience(GameController.ExperienceToCurrentLevel(a))),1,1);
			AudioSourceController.PlaySound2D(clickSound);
			yield return new WaitForSeconds(0.05f);
		}
		
		int expForNextLevel = (GameController.LevelToExperience(GameController.level+1)-GameController.LevelToExperience(GameController.level));
		// The final text shows experience within the current level against that level's span, for
		// example 50/100.
		currentExpText.text = (GameController.experience-GameController.LevelToExperience(GameController.level)) + "/" + expForNextLevel;
		
		if(GameController.ExperienceToCurrentLevel(GameController.experience) > GameController.ExperienceToCurrentLevel(expFromBefore))
		{
			Instantiate(levelUpParticle,transform.position,transform.rotation);
			
			levelUpCCAmountText.text = string.Empty + GameController.instance.levelUpCCAmount;
			levelUpText.animation.Play();
			AudioSourceController.PlaySound2D(levelUpSound);
		}
	}
	
}
