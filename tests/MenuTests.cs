/*
 * Drives the menus through GUIController calls, the Escape key and pressed buttons, and judges the
 * outcome by which panels are active, the level grid's lock icons, the dialog in
 * MobileNativeDialog.current and saved PlayerPrefs. Each test starts at the main menu of a new
 * scene, where level 1 is open and level 2 locked. A YES in a purchase dialog unlocks nothing
 * unless IAP.answerPaid is set.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// The second child of a level button holds its Lock icon, and also the score label and stars
	/// that RoundTests reads.
	/// </summary>
	Transform Info(int level)
	{
		return scene.levelButtons[level].transform.GetChild(1);
	}

	[Fact]
	public void MenusOpenTheirPanelsAndGoBack()
	{
		Assert.Equal(new[] { "Choose ride" }, Panels());
		gui.EnterChooseMode();
		// The first entry into mode choice shows the steering prompt, and a second EnterChooseMode
		// call moves past it.
		Assert.Equal(new[] { "First steering" }, Panels());
		gui.EnterChooseMode();
		gui.EnterSettings();
		Assert.Equal(new[] { "Settings" }, Panels());
		gui.LeaveSettings();
		Escape();
		Assert.Equal(new[] { "Choose ride" }, Panels());
		gui.EnterChooseMode();
		gui.EnterShop();
		Assert.Equal(new[] { "Shop" }, Panels());
		gui.LeaveShop();
		Assert.Equal(new[] { "Choose mode" }, Panels());
		Escape();
		Assert.Equal(new[] { "Choose ride" }, Panels());
		gui.EnterLevels();
		Assert.False(Info(1).Find("Lock").gameObject.activeSelf);
		Assert.True(Info(2).Find("Lock").gameObject.activeSelf);
		Escape();
		Assert.Equal(new[] { "Choose mode" }, Panels());
		Escape();
		Assert.Equal(new[] { "Choose ride" }, Panels());
		// Escape on the root menu is the only step here that asks the application to quit.
		Assert.False(Application.quitRequested);
		Escape();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void UnlockedLevelStartsLockedOneAsksToBuy()
	{
		gui.EnterLevels();
		Play(2);
		Assert.False(game.inGame);
		Assert.Equal("Unlock level", MobileNativeDialog.current.title);
		MobileNativeDialog.current.Answer(MNDialogResult.YES);
		// A YES alone leaves level 2 locked, because the purchase is unpaid.
		Assert.Equal(0, game.levelsUnlocked[0][2]);
		Play(1);
		Assert.True(game.inGame);
		Assert.Equal(new[] { "Game" }, Panels());
		// With level 2 still locked, NextLevel stays on level 1 and asks to unlock instead.
		gui.NextLevel();
		Assert.Equal(1, game.currentLevel);
		Assert.Equal("Unlock next level", MobileNativeDialog.current.title);
		game.levelsUnlocked[0][2] = 1;
		// Once level 2 is marked unlocked, the same call moves on and swaps which level object is
		// active.
		gui.NextLevel();
		Assert.Equal(2, game.currentLevel);
		Assert.True(scene.levels[2].activeSelf);
		Assert.False(scene.levels[1].activeSelf);
	}

	[Fact]
	public void PauseHelpPagesWrapAndBackKeyResumes()
	{
		Play(1);
		gui.Pause();
		Assert.Equal(new[] { "Pause" }, Panels());
		Assert.Equal(0f, Time.timeScale);
		gui.OpenHelp();
		// Help pages wrap both ways: back from page 1 gives page 3, and forward from page 3 gives
		// page 1.
		gui.HelpPreviousPage();
		Assert.Equal(new[] { "Help 3" }, Panels());
		gui.HelpNextPage();
		Assert.Equal(new[] { "Help 1" }, Panels());
		Escape();
		Assert.Equal(new[] { "Pause" }, Panels());
		Escape();
		Assert.Equal(new[] { "Game" }, Panels());
		Assert.Equal(1f, Time.timeScale);
		// Escape during play pauses, and the earlier Escape in Pause resumed with time restored to
		// 1.
		Escape();
		Assert.Equal(new[] { "Pause" }, Panels());
	}

	[Fact]
	public void SensitivityStaysWithinRangeAndSpeedsUpTheTurnButtons()
	{
		for(int i = 0; i < 12; i++)
			gui.SensitivityUp();
		Assert.Equal(10, game.settings.sensitivity);
		Play(1);
		Press("Right");
		EngineLoop.Run(0.1f);
		float fast = TouchSteering.instance.steerValue;
		for(int i = 0; i < 12; i++)
			gui.SensitivityDown();
		Assert.Equal(0, game.settings.sensitivity);
		Press("Right", false);
		Press("Left");
		// Running 0.1 + 0.6 = 0.7 s from a value of 0.6 ends at -0.1. At sensitivity 0 the value
		// moves 0.7 in 0.7 s, whereas at 10 it moved 0.6 in 0.1 s.
		EngineLoop.Run(0.1f + fast);
		Assert.Equal(-0.1f, TouchSteering.instance.steerValue, 3);
		Assert.Equal(0.6f, fast, 3);
	}

	[Fact]
	public void ShopButtonBuysOnlyWhatIsPaid()
	{
		gui.EnterShop();
		Press("Unlock");
		MobileNativeDialog.current.Answer(MNDialogResult.NO);
		Press("Unlock");
		MobileNativeDialog.current.Answer(MNDialogResult.YES);
		// Neither the NO nor the unpaid YES unlocks level 2.
		Assert.Equal(0, game.levelsUnlocked[0][2]);
		IAP.answerPaid = true;
		Press("Unlock");
		MobileNativeDialog.current.Answer(MNDialogResult.YES);
		Assert.Equal(1, game.levelsUnlocked[0][2]);
		// The unlock of group 0, level 2 is also saved under this key.
		Assert.Equal(1, PlayerPrefs.GetInt("Unlocked0_2"));

		// A direct purchase does not set the flag; only RestorePruchases reads the bought
		// protection back.
		IAP.purchaseNonconsumableProduct(PluginsConfiguration.shopProductsIOS[PluginsConfiguration.ShopItems.protection], (paid, error) => {});
		Assert.False(game.crashProtectionBought);
		gui.RestorePruchases();
		Assert.True(game.crashProtectionBought);
	}

	[Fact]
	public void VideoNotAvailableReturnsToTheBuyPanel()
	{
		gui.VideoNotAvailable(true);
		Assert.Contains("Ad not available", Panels());
		Escape();
		// Escape closes only the ad notice and leaves the panels beneath it active.
		Assert.Equal(new[] { "Choose ride", "Buy continue" }, Panels());
		gui.VideoNotAvailable();
		gui.CloseVideoNotAvailable();
		Assert.Contains("Unlock level", Panels());
	}

	[Fact]
	public void HudShowsParkingProgressAndRanksBeforeTheCamera()
	{
		gui.UpdateProgressBar(0.456f, 0f, true);
		Assert.True(gui.progressBar.activeSelf);
		// 0.456 shows as 45%, so the percentage is cut, not rounded. The third argument turns the
		// engine warning on, and false turns it off.
		Assert.Equal("45%", gui.parkingAcc.text);
		Assert.True(gui.parkingEngineWarning.enabled);
		gui.UpdateProgressBar(0.5f, 0f, false);
		Assert.False(gui.parkingEngineWarning.enabled);
		gui.UpdateRank(7);
		Assert.Equal("7", gui.worldRanks[0].text);
		// The HUD hangs 1.5 in front of the main camera, with its first child 0.4 to the side.
		Assert.Equal(Camera.main.transform, scene.hud.transform.parent);
		Assert.Equal(1.5f, scene.hud.transform.localPosition.z, 3);
		Assert.Equal(0.4f, scene.hud.transform.GetChild(0).localPosition.x, 3);

		Play(1);
		float buoy = 0f, marker = 0f;
		for(int i = 0; i < 500; i++)
		{
			EngineLoop.Step();
			buoy = System.Math.Max(buoy, Mathf.Abs(Place("Buoy").position.y));
			marker = System.Math.Max(marker, Mathf.Abs(Place("Marker").position.y - 3f));
		}
		// Over 500 steps the buoy bobs 0.05 to 0.1 about y 0, and the marker about 1 around y 3.
		Assert.InRange(buoy, 0.05f, 0.1f);
		Assert.InRange(marker, 0.9f, 1f);
	}
}
