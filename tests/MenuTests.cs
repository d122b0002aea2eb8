/*
 * Starts the program fresh through Play.NewStart and clicks through the menu screens. Each test
 * checks which screens are active, the requests recorded in RiseSdk.Instance.asked, the gold and
 * chosen car in LocalDB and PlayerPrefs, and the back key's effect on Host.quit. The ad-service
 * log is read as an ordered list, so tests check its last entry or filter it. Every test deletes
 * the prefs file first, except the last, which restarts with the saved prefs to read them back.
 */
using System.Linq;
using IceEngine.Patterns;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartShowsTheMainMenuWithTheBannerClosed()
	{
		Play.NewStart();
		Assert.True(Play.Shown("MainMenu"));
		// The most recent ad-service request after start-up must be the one closing the banner.
		Assert.Equal("CloseBanner", RiseSdk.Instance.asked.Last());
	}

	[Fact]
	public void PlayOpensCarSelectionWithTheClickSound()
	{
		Play.NewStart();
		Play.Clicks("play");
		Assert.False(Play.Shown("MainMenu"));
		Assert.True(Play.Shown("SelectCarDlg"));
		// The click clip plays on the AudioSource of the object named Global, the same object
		// whose child sources Play.Sound searches.
		AudioSource click = GameObject.Find("Global").GetComponent<AudioSource>();
		Assert.Equal("click", click.clip.name);
		Assert.True(click.isPlaying);
	}

	[Fact]
	public void HelpReturnsToTheMainMenuByItsButtonAndByTheBackKey()
	{
		Play.NewStart();
		Play.Clicks("help");
		Assert.True(Play.Shown("HelpDlg"));
		Play.Clicks("backBtn");
		Assert.True(Play.Shown("MainMenu"));
		Assert.False(Play.Shown("HelpDlg"));
		Play.Clicks("help");
		// The back key must close the help screen just as its own back button does.
		Player.Escape();
		Assert.True(Play.Shown("MainMenu"));
		Assert.False(Play.Shown("HelpDlg"));
	}

	[Fact]
	public void MoreRankAndRateGoToTheAdServiceAndTheMenuStays()
	{
		Play.NewStart();
		Play.Clicks("more", "rate", "rank");
		// Banner requests are filtered out and the first remaining entry skipped, so only the
		// three button requests are compared, in click order.
		Assert.Equal(new[] { "ShowMore", "Rate", "ShowLeaderBoard" }, RiseSdk.Instance.asked.Where(a => !a.Contains("Banner")).Skip(1));
		Assert.True(Play.Shown("MainMenu"));
		Player.Escape();
		// The menu is still up after those requests, so the back key reaches the main menu and
		// quits.
		Assert.True(Host.quit);
	}

	[Fact]
	public void BackKeyOnTheMainMenuQuits()
	{
		Play.NewStart();
		Player.Escape();
		Assert.True(Host.quit);
	}

	[Fact]
	public void CarSelectionShowsTheGoldAndGoesThroughTheCars()
	{
		Play.NewStart();
		LocalDB.gold = 120;
		Play.Clicks("play");
		Assert.Equal("120", Play.UI("SelectCarDlg/Gold").GetComponent<UILabel>().text);
		UILabel car = Play.UI("SelectCarDlg/Car").GetComponent<UILabel>();
		Assert.Equal("car 1", car.text);
		Play.Clicks("next");
		Assert.Equal("car 2 price 2000", car.text);
		// From car 2, going back twice passes car 1 and wraps round to car 3 at price 5000.
		Play.Clicks("prev", "prev");
		Assert.Equal("car 3 price 5000", car.text);
	}

	[Fact]
	public void StartWithAnOwnedCarSelectsItAndOpensTheAdToolDialog()
	{
		Play.NewStart();
		LocalDB.gold = 2500;
		// The first start on car 2 buys it: 2500 gold minus its 2000 price leaves 500, and the
		// gold label must show the new amount.
		Play.Clicks("play", "next", "start");
		Assert.Equal(500, LocalDB.gold);
		Assert.Equal("500", Play.UI("SelectCarDlg/Gold").GetComponent<UILabel>().text);
		Assert.False(Play.Shown("Popup/AdToolDlg"));
		// A second start on the car now owned selects it, stored as index 1 for car 2, and only
		// then opens the ad tool dialog.
		Play.Clicks("start");
		Assert.Equal(1, LocalDB.selectCar);
		Assert.True(Play.Shown("Popup/AdToolDlg"));
	}

	[Fact]
	public void ShortOfGoldTheDialogSlidesInOverCarSelectionAndConfirmGivesFreeCoins()
	{
		Play.NewStart();
		// A fresh start leaves no gold, so starting on car 2 at 2000 opens the not-enough-gold
		// dialog instead of buying.
		Play.Clicks("play", "next", "start");
		Transform dialog = Play.UI("Popup/NotEnoughGoldDlg").transform;
		Assert.True(dialog.gameObject.activeInHierarchy);
		// Just after opening, the dialog is partway through its slide, between 1 and 1199 on y.
		// Buttons beneath it ignore clicks until it has closed.
		Assert.InRange(dialog.localPosition.y, 1, 1199);
		Assert.False(Player.Click("next"));
		Player.Frames(10);
		Assert.Equal(0, dialog.localPosition.y);
		Play.Clicks("confirmBtn");
		// Confirming grants 1000 free gold, written both to LocalDB and to the gold pref, and the
		// car screen's label shows the new total.
		Assert.Equal(1000, LocalDB.gold);
		Assert.Equal(1000, PlayerPrefs.GetInt("gold"));
		Assert.Equal("1000", Play.UI("SelectCarDlg/Gold").GetComponent<UILabel>().text);
		Player.Frames(10);
		Assert.False(dialog.gameObject.activeInHierarchy);
		Assert.True(Player.Click("next"));
	}

	[Fact]
	public void CancelSlidesTheDialogOutAndTurnsTheButtonsBackOn()
	{
		Play.NewStart();
		Play.Clicks("play", "next", "start");
		Player.Frames(10);
		Play.Clicks("cancelBtn");
		// Cancel only starts the slide out, so for the next frames the dialog is still shown and
		// still blocks clicks; the gold stays at 0.
		Assert.True(Play.Shown("Popup/NotEnoughGoldDlg"));
		Assert.False(Player.Click("next"));
		Player.Frames(10);
		Assert.False(Play.Shown("Popup/NotEnoughGoldDlg"));
		Assert.Equal(0, LocalDB.gold);
		Assert.True(Player.Click("next"));
	}

	[Fact]
	public void TheAdToolGuideGivesTheFirstExtraLifeWithoutAnAdAndLaterOnesWithOne()
	{
		Play.NewStart();
		Play.Clicks("play", "start");
		Assert.True(Play.Shown("Popup/AdToolDlg/Guide"));
		Assert.False(Play.Shown("Popup/AdToolDlg/AdsTxt"));
		// On the first visit the ad tool shows its guide, and two presses of the ad button give
		// the extra life without asking the ad service for a custom ad.
		Play.Clicks("adBtn", "adBtn");
		Player.Frames(30);
		Assert.True(Global.adExtraLife);
		Assert.DoesNotContain("ShowAd custom", RiseSdk.Instance.asked);

		// The back key leaves the dialog and clears the extra life. The next visit shows the ad
		// text instead, and the extra life then costs exactly one custom ad.
		Player.Escape();
		Assert.False(Global.adExtraLife);
		Play.Clicks("start");
		Assert.True(Play.Shown("Popup/AdToolDlg/AdsTxt"));
		Assert.False(Play.Shown("Popup/AdToolDlg/Guide"));
		Play.Clicks("adBtn", "adBtn");
		Player.Frames(30);
		Assert.True(Global.adExtraLife);
		Assert.Single(RiseSdk.Instance.asked, "ShowAd custom");
	}

	[Fact]
	public void StartRacingShowsTheLoadingProgressThenTheRace()
	{
		Play.NewStart();
		Play.Clicks("play", "start", "startBtn");
		Assert.Equal("CloseBanner", RiseSdk.Instance.asked.Last());
		UILabel num = Play.UI("Popup/Loading/Num").GetComponent<UILabel>();
		Player.Frames(1);
		// The loading label advances 25 per frame, and by the fourth frame the Game scene is
		// loaded and its instance exists.
		Assert.Equal("25%", num.text);
		Player.Frames(1);
		Assert.Equal("50%", num.text);
		Player.Frames(2);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotNull(Game.Instance);
	}

	[Fact]
	public void BackKeySkipsScreensDeactivatedWithoutHide()
	{
		Play.NewStart();
		Play.Clicks("play", "start");
		// The ad tool dialog is switched off directly rather than hidden. Escape must pass over it
		// and close car selection itself, returning to the main menu.
		Play.UI("Popup/AdToolDlg").SetActive(false);
		Player.Escape();
		Assert.False(Play.Shown("SelectCarDlg"));
		Assert.True(Play.Shown("MainMenu"));
	}

	[Fact]
	public void TheGoldTheCarsBoughtAndTheChosenCarAreReadBackByTheNextStart()
	{
		Play.NewStart();
		LocalDB.gold = 2500;
		Play.Clicks("play", "next", "start", "start", "adBtn");
		Player.Frames(30);
		// The in-memory values are zeroed before the restart with saved prefs, so the 500 gold and
		// car 2 can only come from the prefs file. The first-open flag must also have been stored
		// as false.
		LocalDB.gold = LocalDB.selectCar = 0;
		Play.NewStart(true);
		Assert.False(LocalDB.getFirstOpen());
		Play.Clicks("play");
		Assert.Equal("500", Play.UI("SelectCarDlg/Gold").GetComponent<UILabel>().text);
		Assert.Equal("car 2", Play.UI("SelectCarDlg/Car").GetComponent<UILabel>().text);
	}
}
