// The jobs of the main menu, through the example's scene; one class, so that the tests that share the engine's state run one at a time.
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Replaced by each MenuScene.Load in a test, which stands for a restart that reads the saved
	/// prefs.
	/// </summary>
	MainMenuManager menu;

	// a first start: nothing saved, the store unpaid, no friends
	public MenuTests()
	{
		// Static state outlives a test: the prefs live in a file across runs, and FB.scores and
		// answerPaid are shared, so each is reset before the scene loads.
		PlayerPrefs.DeleteAll();
		InAppManager.answerPaid = false;
		FB.scores.Clear();
		Application.loadedLevelName = null;
		menu = MenuScene.Load();
	}

	void Press(params string[] presses)
	{
		foreach(string press in presses)
		{
			MenuScene.Press(menu, press);
		}
	}

	static string Shown(string name)
	{
		return MenuScene.Drawn(name);
	}

	static string At(string name)
	{
		return MenuScene.Objects[name].transform.localPosition.ToString();
	}

	const string Hidden = "(3000, 0, 0)";
	const string Shows = "(0, 0, 0)";

	[Fact]
	public void OpenMenuLoadsSavedProgress()
	{
		Assert.Equal("0", Shown("TotalScore"));
		// Saved after the first load, so only the reload below shows them.
		CryptoPlayerPrefs.SetInt("TotalScore", 777);
		CryptoPlayerPrefs.SetInt("CarEngine1", 3);
		CryptoPlayerPrefs.SetInt("CarLock1", 1);
		CryptoPlayerPrefs.SetInt("StageLock2", 1);
		CryptoPlayerPrefs.SetInt("SelectedStage", 2);
		CryptoPlayerPrefs.SetFloat("StageMaxTime2", 61.5f);
		CryptoPlayerPrefs.SetInt("StageMaxDrift2", 900);
		CryptoPlayerPrefs.SetInt("TotalPlayedGames", 5);
		PlayerPrefs.SetInt("PlayCar", 1);
		menu = MenuScene.Load();
		Assert.Equal("777", Shown("TotalScore"));
		// Car 1, the saved choice, is shown: its engine level 3 of ten and its saved unlock hide
		// the lock.
		Assert.Equal("3/10", Shown("EngineLevel"));
		Assert.Equal(Hidden, At("CarLock"));
		Assert.Equal(Hidden, At("StageLock"));
		// Stage 2 selected: stage 1 waits at the left, stage 3 at the right.
		Assert.Equal("(-1024, 0, 0)", At("Stage1"));
		Assert.Equal(Shows, At("Stage2"));
		Assert.Equal("(1024, 0, 0)", At("Stage3"));
		Assert.Equal("61.50 900", Shown("BestTime") + " " + Shown("BestDrift"));
		Assert.Equal("(0, 0, -2)", At("RateUsPopup"));
	}

	[Fact]
	public void BrowseCarsWrapsShowsLocksAndIgnoresPressesDuringTheSlide()
	{
		// From car 0, PrevCar wraps to car 2, locked at 2 × 50000.
		Press("PrevCar");
		Assert.Equal("(0, 0, -1)", At("CarLock"));
		Assert.Equal("100000", Shown("CarLockPrice"));
		// Sent without playing time, so the next press arrives mid-slide; were it not ignored the
		// menu would be at locked car 1 and the lock would show.
		menu.gameObject.SendMessage("NextCar");
		Press("NextCar");
		Assert.Equal(Hidden, At("CarLock"));
	}

	[Fact]
	public void BrowseStagesStopsAtTheEndsAndShowsLockAndBestFigures()
	{
		// Saved before browsing, so stage 1's best score is read when it is shown.
		CryptoPlayerPrefs.SetInt("StageMaxScore1", 4200);
		Press("PrevStage");
		Assert.Equal(Shows, At("Stage0"));
		menu.gameObject.SendMessage("NextStage");
		Press("NextStage");
		Assert.Equal("(-1024, 0, 0)", At("Stage0"));
		Assert.Equal(Shows, At("Stage1"));
		Assert.Equal("(0, 0, -1)", At("StageLock"));
		Assert.Equal("20000", Shown("StageLockPrice"));
		Assert.Equal("4200", Shown("BestScore"));
		// Four presses reach stage 5 and the fifth stays there; stage 5 is free, so no lock.
		Press("NextStage", "NextStage", "NextStage", "NextStage", "NextStage");
		Assert.Equal(Shows, At("Stage5"));
		Assert.Equal(Hidden, At("StageLock"));
	}

	[Fact]
	public void StageMenuOnlyWithAnUnlockedCar()
	{
		Press("NextCar", "StageMenu");
		Assert.Equal(Hidden, At("StageSelect"));
		Press("PrevCar", "StageMenu");
		Assert.Equal(Shows, At("StageSelect"));
		Assert.Equal(Hidden, At("CarSelect"));
		Press("CarMenu");
		Assert.Equal(Shows, At("CarSelect"));
	}

	[Fact]
	public void UpgradeSpendsAndSavesOrShowsNoMoney()
	{
		Press("UpgradeTire", "ApplyUpgrade");
		Assert.Equal(Shows, At("NoMoneyPopup"));
		// 1500 gold less the first tire price of 1000 leaves the 500 the reload shows.
		Press("GiveGold 1500", "UpgradeTire");
		Assert.Equal("1000", Shown("ConfirmPrice"));
		Press("ApplyUpgrade");
		Assert.Equal("1/10", Shown("TireLevel"));
		menu = MenuScene.Load();
		Assert.Equal("500", Shown("TotalScore"));
		Assert.Equal("1/10", Shown("TireLevel"));
		// Level 10 equals the ten-price table, so no further upgrade is offered.
		CryptoPlayerPrefs.SetInt("CarTire0", 10);
		menu = MenuScene.Load();
		Press("UpgradeTire");
		Assert.Equal(Hidden, At("ConfirmPopup"));
	}

	[Fact]
	public void BoughtCarAndStageStayUnlockedAfterARestart()
	{
		// 70000 pays car 1 at 50000 and then stage 1 at 20000.
		Press("GiveGold 70000", "NextCar", "BuyCar", "ApplyUpgrade");
		Assert.Equal(Hidden, At("CarLock"));
		Press("NextStage", "BuyStage", "ApplyUpgrade");
		Assert.Equal(Hidden, At("StageLock"));
		menu = MenuScene.Load();
		Press("NextCar", "NextStage");
		Assert.Equal(Hidden, At("CarLock"));
		Assert.Equal(Hidden, At("StageLock"));
	}

	[Fact]
	public void RaceStartsOnlyOnAnUnlockedStageWithTheSavedChoices()
	{
		Press("NextStage", "StartGame");
		Assert.Null(Application.loadedLevelName);
		CryptoPlayerPrefs.SetInt("CarEngine0", 4);
		// The training arena is stage 5; the saved engine level of car 0 is expected copied to a
		// plain pref.
		Press("TrainingArena");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(5, PlayerPrefs.GetInt("PlayStage"));
		Assert.Equal(4, PlayerPrefs.GetInt("CarEngineJ"));
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("TotalPlayedGames"));
	}

	[Fact]
	public void OptionsSaveMusicAndControl()
	{
		Assert.Equal("MusON", Shown("Music"));
		Press("MuteMusic", "SetControlTouch");
		Assert.Equal("MusOFF", Shown("Music"));
		Assert.Equal("(100, 0, 0)", At("HighlightBox"));
		menu = MenuScene.Load();
		Assert.Equal("MusOFF", Shown("Music"));
		Assert.Equal("(100, 0, 0)", At("HighlightBox"));
		Press("MuteMusic");
		Assert.Equal("MusON", Shown("Music"));
	}

	[Fact]
	public void EngineMissionPaysItsRewardOnce()
	{
		// 1000 pays the first engine level, then mission 0 pays 500; the second round spends 2000
		// on level 2 and pays nothing more.
		Press("GiveGold 1000", "UpgradeEngine", "ApplyUpgrade");
		Assert.Equal("500", Shown("TotalScore"));
		Press("GiveGold 1500", "UpgradeEngine", "ApplyUpgrade");
		Assert.Equal("0", Shown("TotalScore"));
		menu = MenuScene.Load();
		Press("UpgradeEngine", "ApplyUpgrade");
		Assert.Equal("0", Shown("TotalScore"));
	}

	[Fact]
	public void BuyingCarTwoFinishesBothCarMissions()
	{
		Press("GiveGold 100000", "PrevCar", "BuyCar", "ApplyUpgrade");
		// Car 2 spends all 100000; mission 1 (any car bought) pays 1000 and mission 2 (BuyCarNo,
		// value 2) pays 5000.
		Assert.Equal("6000", Shown("TotalScore"));
	}

	[Fact]
	public void ShopPackagePaysOnlyWhenTheStoreAnswersPaid()
	{
		// The press passes the product id and the amount as BuyInAppPackage's two parameters.
		string package = "BuyInAppPackage co.velsavia.driftkingeng.pkg550k 550000";
		Press("ShowShop", package);
		Assert.Equal("0", Shown("TotalScore"));
		Assert.Equal(Hidden, At("PleaseWait"));
		InAppManager.answerPaid = true;
		Press(package);
		Assert.Equal(550000, CryptoPlayerPrefs.GetInt("TotalScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("DisableAds"));
	}

	[Fact]
	public void LeaderBoardShowsBestFirstAndBlanksTheRest()
	{
		// Added unsorted; the higher score is expected on the first row.
		FB.scores.Add(new KeyValuePair<string, int>("Ann", 300));
		FB.scores.Add(new KeyValuePair<string, int>("Bob", 900));
		Press("ShowLeaderBoard");
		Assert.Equal("1 Bob 900", Shown("Rank1") + " " + Shown("Name1") + " " + Shown("Score1"));
		Assert.Equal("2 Ann 300", Shown("Rank2") + " " + Shown("Name2") + " " + Shown("Score2"));
		Assert.Equal("", Shown("Name3"));
	}
}
