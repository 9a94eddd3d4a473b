// Rules the lobby jobs rest on: levels, save/load, contract filter, income, money, tutorials, projects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameController;
using Object = UnityEngine.Object;

/// <summary>
/// Checks the rules the lobby screens rest on: the experience curve, save and reload of progress,
/// which contracts are listed and which carry bonuses, parcel income, refusals when short of money,
/// tutorials shown once, and city project timing. It inherits LobbyTest, so each fact starts on a
/// freshly loaded lobby and taps controls by name. GameController's statics (cash, cc, experience,
/// day and the save helpers) are used directly through the static import, while Load here is
/// LobbyTest's, which reloads the lobby scene so it reads changed day or saved values.
/// </summary>
public class LobbyRuleTests : LobbyTest {
	[Fact]
	public void LevelCurveAndSaveLoad () {
		Assert.Equal(0, LevelToExperience(1));
		// Levels rise strictly, and every experience from one level's threshold to one below the
		// next maps back to that level.
		for (int l = 1; l < 30; l++) {
			Assert.True(LevelToExperience(l + 1) > LevelToExperience(l));
			Assert.Equal(l, ExperienceToCurrentLevel(LevelToExperience(l)));
			Assert.Equal(l, ExperienceToCurrentLevel(LevelToExperience(l + 1) - 1));
		}
		// never saved: a time long past
		Assert.True(TaskGuiWindow.IsBonusContractAvailable() && TaskGuiWindow.IsBonusExpAvailable());
		Assert.True(Vehicles[0].isAvailable);
		DateTime end = DateTime.Now.AddMinutes(5);
		(cash, cc, experience, day) = (123, 45, 678, 9);
		(Vehicles[1].vehicleDurability.durability, Vehicles[1].vehicleDurability.repairEndTime) = (20, end);
		// SaveVehicleState writes vehicle 1's durability and repair end; Save writes the rest.
		Vehicles[0].upgradeList[0].isPurchased = true;
		SaveVehicleState(1);
		Save();
		// With the controller destroyed, the values after Load can only come from what was saved.
		Object.Destroy(GameController.instance.gameObject);
		Assert.True(GameController.instance == null);
		(cash, cc, experience, day) = (0, 0, 0, 1);
		Load(); // a new GameController loads what was saved
		Assert.Equal((123, 45, 678, 9), (cash, cc, experience, day));
		Assert.Equal((true, true, false), (Vehicles[0].isPurchased, Vehicles[1].isPurchased, Vehicles[2].isPurchased));
		Assert.Equal((20f, end), (Vehicles[1].vehicleDurability.durability, Vehicles[1].vehicleDurability.repairEndTime));
		Assert.Equal((true, false), (Vehicles[0].upgradeList[0].isPurchased, Vehicles[0].upgradeList[1].isPurchased));
	}

	/// <summary>
	/// Closing the list again lets each call reopen it and build a fresh list.
	/// </summary>
	List<ConcractTemplateAsset> Contracts () {
		Tap("contractsButton");
		List<ConcractTemplateAsset> listed = lc.taskGuiWindow.tempTaskList.Select(t => t.contractTemplate).ToList();
		Tap("backButton");
		return listed;
	}
	/// <summary>
	/// Doable only when every task's vehicle is available.
	/// </summary>
	static bool Doable (ConcractTemplateAsset c) { return c.availableTasks.All(t => t.taskAsset.requiredVehicle.isAvailable); }
	static ConcractTemplateAsset Contract (TaskAsset task) {
		var c = ScriptableObject.CreateInstance<ConcractTemplateAsset>();
		c.availableTasks.Add(new ConcractTemplateAsset.AvailableTask { taskAsset = task });
		return c;
	}

	[Fact]
	public void ContractFilterDoableLaterBonusesAndLevelMargin () {
		List<ConcractTemplateAsset> all = GameController.instance.concractTemplateList;
		ConcractTemplateAsset gravel = all[0];
		// Three more contracts built on the gravel task, whose vehicle is available.
		for (int i = 0; i < 3; i++) all.Add(Contract(gravel.availableTasks[0].taskAsset));
		// Closes the start screen so the contracts button can be reached.
		Tap("startButton");
		List<ConcractTemplateAsset> a = Contracts();
		Assert.Equal(a, Contracts()); // the same for the same day
		Assert.Equal((4, 3), (a.Count, a.Count(Doable))); // of 4 doable, 2 not
		// cash x2 on the first doable, EXP x2 on the next, while their timers are ready
		Assert.Equal(new[] { 2, 1, 1 }, a.Where(Doable).Select(c => c.bonusModifier));
		Assert.Equal(new[] { 1, 2, 1 }, a.Where(Doable).Select(c => c.bonusExpModifier));
		// A bonus time half an hour ahead means the cash bonus is not ready, so the EXP bonus
		// moves to the first doable contract.
		SaveBonusContractTime(DateToString(DateTime.Now.AddMinutes(30)));
		a = Contracts();
		Assert.Equal(new[] { 1, 1, 1 }, a.Where(Doable).Select(c => c.bonusModifier));
		Assert.Equal(new[] { 2, 1, 1 }, a.Where(Doable).Select(c => c.bonusExpModifier));
		// a task needing level 6 is left out at level 1 (margin 5), for later at level 2
		var tower = ScriptableObject.CreateInstance<VehicleAsset>();
		(tower.requiredCCLevel, tower.vehicleName) = (6, LobbyScene.L("Tower crane"));
		var raise = ScriptableObject.CreateInstance<TaskAsset>();
		(raise.description, raise.requiredVehicle) = (LobbyScene.L("Raise the tower"), tower);
		// Keeps only gravel before adding the contract that needs the tower crane.
		all.RemoveRange(1, all.Count - 1);
		all.Add(Contract(raise));
		Assert.Equal(new[] { gravel }, Contracts());
		// At 100 experience the player is level 2, so the tower contract is listed for later.
		experience = 100;
		Assert.Equal(2, Contracts().Count);
	}

	[Fact]
	public void ParcelListSkipsEmptySlotsAndOnlyFinishedParcelsEarn () {
		// Arguments are slot, parcel type, progress and paid materials.
		Slot(0, 0, 2, 1); // finished
		Slot(1, 1, 1); // in progress
		Slot(2, 1, 0); // empty
		ParcelsGuiWindow w = ParcelsGuiWindow.instance;
		w.RefreshBoughParcelList();
		// Slot 2, with progress 0, is left out.
		Assert.Equal(new[] { 0, 1 }, w.boughtParcels.Select(b => b.saveSlot));
		Assert.True(ParcelsGuiWindow.IsAnyIncomeAvailable()); // never collected: due
		// Only finished slot 0 earns, so both totals are its 100.
		Assert.Equal((100, 100), (ParcelsGuiWindow.GetCollectableBoughtParcelsIncome(), ParcelsGuiWindow.GetBoughtParcelsIncome()));
	}

	[Fact]
	public void ShortOfMoneyDeniesOrOpensShop () {
		// An owned parcel shows its pay button, and low durability brings up the replace button.
		Slot(0, 0, 1);
		Vehicles[0].vehicleDurability.durability = 10;
		Tap("startButton");
		cash = cc = 0;
		GuiWindow deny = lc.denyGuiWindow, shop = Find<GetCoinsGuiWindow>();
		// Each refused purchase opens its window without a confirm dialog and is closed again
		// before the next.
		void Short (string button, GuiWindow opens) {
			Tap(button);
			Assert.True(opens.activated && !lc.confirmGuiWindow.activated, button);
			Tap(opens == deny ? "okButton" : "closeShopButton");
			Assert.False(opens.activated);
		}
		Tap("machinesButton");
		Short("buyButton", deny);
		Short("buyForCCButton", shop);
		Short("replaceButton", shop);
		Tap("upgradeButton");
		Short("buyButton", deny);
		Short("buyCCButton", shop);
		Tap("backButton", "backButton", "parcelsButton");
		Short("payMaterialsButton", deny);
		Tap("parcelsToBuyButton");
		Short("buyParcelButton", deny);
		// Nothing was paid in any of the refused paths.
		Assert.Equal((0, 0, 0), (cash, cc, GetParcelMaterialProgress(0)));
	}

	[Fact]
	public void TutorialShownOnceFromItsDay () {
		// Moves the contracts tutorial to day 2.
		Find<TutorialGuiWindow>().tutorialElements.Single(e => e.tutorialKey == "ContractSelect").activatedOnDay = 2;
		Tap("startButton", "tutorialOkButton", "contractsButton");
		Assert.Null(TutorialGuiWindow.currentTutorial); // not before its day
		Tap("backButton");
		// Day changes only take effect on the next opening of the contracts list.
		day = 2;
		Tap("contractsButton");
		Assert.Equal("ContractSelect", TutorialGuiWindow.currentTutorial.tutorialKey);
		Tap("backButton");
		// The shown flag is what keeps it from appearing again.
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial ContractSelect"));
		Tap("contractsButton");
		Assert.Null(TutorialGuiWindow.currentTutorial); // once only
	}

	[Fact]
	public void CityProjectRewardedInTimeThenNextAfterFiveDays () {
		// A fresh save has project parcel type 0, deadline day 11 and a new project on day 16.
		Assert.Equal((0, 11, 16), (GetProjectParcelType(), GetProjectDeadlineDay(), GetProjectNextRandomizeDay()));
		StageController.finishedParcelType = 0;
		day = 11; // finished on the deadline day
		Load();
		// Starting cash 3000 plus the 1600 project reward gives 4600, with 100 EXP.
		Assert.Equal((4600, 100, 4600), (cash, experience, PlayerPrefs.GetInt("cash"))); // saved with the project
		Assert.Equal((-1, 16, -1), (GetProjectParcelType(), GetProjectNextRandomizeDay(), StageController.finishedParcelType));
		day = 15;
		// Before day 16 no new project is drawn.
		Load();
		Assert.Equal(-1, GetProjectParcelType());
		day = 16;
		Load();
		// The new deadline is ten days after day 16.
		Assert.Equal((0, 26), (GetProjectParcelType(), GetProjectDeadlineDay()));
	}
}
