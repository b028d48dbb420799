/*
 * Drives the menu, the story, the map and the settings through ExampleSession command lines,
 * checking the printed lines and the files in the data folder. Every test starts a new session,
 * and OnMap is the shared route past the ad popup and the skipped story onto the map. Restart runs
 * the same data folder again, so a test that restarts checks what the previous run left behind:
 * the story flag, the language, the closed popup and the gold.
 */
using System.IO;
using Xunit;

/// <summary>
/// The menu, the story, the map and the settings, driven through the example.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// A new start taken past the ad popup and the story (skipped) onto the map, after setup lines run in the menu.
	/// </summary>
	static ExampleSession OnMap(params string[] setup)
	{
		ExampleSession s = new ExampleSession();
		s.Run("press InHomeAdCloseButton");
		s.Run(setup);
		s.Run("press PlayButton", "wait 0.1", "press SkipButton", "wait 0.1");
		return s;
	}

	[Fact]
	public void PlayOpensTheStoryFirstAndTheMapOnceTheStoryHasRun()
	{
		ExampleSession s = new ExampleSession();
		s.Run("press InHomeAdCloseButton", "press PlayButton");
		// Just after Play only the loading text shows; the story scene appears once 0.2 s have
		// passed.
		Assert.Contains("LoadingText: Yükleniyor...", s.Run("show"));
		s.Run("wait 0.2");
		Assert.Contains("scene: 3 story", s.Run("show"));
		s.Run("press SkipButton", "wait 0.2");
		Assert.True(File.Exists(Path.Combine(s.DataDir, "_story.dat")));
		Assert.Contains("scene: 1 map", s.Run("show"));
		// Skipping wrote _story.dat, so after a restart Play leads straight to the map instead of
		// the story.
		s.Restart();
		s.Run("press PlayButton", "wait 0.2");
		Assert.Contains("scene: 1 map", s.Run("show"));
	}

	[Fact]
	public void SettingsTurnMusicAndSoundOffAndOnAndCycleTheLanguageKeptForTheNextStart()
	{
		ExampleSession s = new ExampleSession();
		s.Run("press InHomeAdCloseButton");
		Assert.Contains("dialogs: SettingsDialog (MusicButton=musicOnSprite, SoundButton=soundOnSprite)", s.Run("press SettingsButton", "show"));
		// Music off stops menu_music, and the 0.3 s wait checks that it does not start again;
		// pressing once more plays it.
		string off = s.Run("press MusicButton", "wait 0.3", "show");
		Assert.Contains("[audio] stop menu_music", off);
		Assert.DoesNotContain("play menu_music", off);
		Assert.Contains("MusicButton=musicOffSprite", off);
		Assert.Contains("[audio] play menu_music", s.Run("press MusicButton"));
		// With sound off, closing and reopening the dialog prints no play line; turning it back on
		// is itself heard as button_positive.
		string silent = s.Run("press SoundButton", "press SettingsCloseButton", "press SettingsButton", "show");
		Assert.DoesNotContain("[audio] play", silent);
		Assert.Contains("SoundButton=soundOffSprite", silent);
		Assert.Contains("[audio] play button_positive", s.Run("press SoundButton"));
		Assert.Contains("[audio] play dialog_close", s.Run("press SettingsCloseButton"));

		// tr -> en (wraps) -> tr -> en -> tr (wraps) -> en; the texts follow
		s.Run("press SettingsButton");
		string[] steps = { "Next", "English", "Next", "Türkçe", "Prev", "English", "Prev", "Türkçe", "Next", "English" };
		// steps holds pairs: steps[i] is the button prefix and steps[i + 1] the language then
		// shown, with the FB button text as a sample that the other texts switch too.
		for (int i = 0; i < steps.Length; i += 2)
		{
			string shown = s.Run("press " + steps[i] + "LangButton", "show");
			Assert.Contains("LangText: " + steps[i + 1], shown);
			Assert.Contains(steps[i + 1] == "English" ? "FBButtonText: Connect" : "FBButtonText: Bağlan", shown);
		}
		Assert.True(File.Exists(Path.Combine(s.DataDir, "preferences.dat")));
		// English was the last language chosen, so the restarted menu still shows the English FB
		// text.
		s.Restart();
		Assert.Contains("FBButtonText: Connect", s.Run("show"));
	}

	[Fact]
	public void SettingsBackClosesInTheMenuGoesToTheMenuFromTheMapAndToTheMapFromALevel()
	{
		ExampleSession s = new ExampleSession();
		// the menu hides its Back button; the dialog's own handler is what it would call
		s.Run("press InHomeAdCloseButton", "press SettingsButton", "press SettingsDialog BackButtonClick");
		string menu = s.Run("show");
		Assert.Contains("scene: 0 menu", menu);
		Assert.Contains("dialogs: none", menu);
		s.Run("press PlayButton", "wait 0.1", "press SkipButton", "wait 0.1", "press Level_1", "wait 0.2");
		// In a level the settings dialog's Back leads to the map, and on the map it leads to the
		// menu, as the two button texts say.
		Assert.Contains("BackButtonText: Haritaya", s.Run("press SettingsButton", "show"));
		s.Run("press BackButton", "wait 0.1");
		string map = s.Run("press SettingsButton", "show");
		Assert.Contains("scene: 1 map", map);
		Assert.Contains("BackButtonText: Menüye", map);
		s.Run("press BackButton", "wait 0.1");
		Assert.Contains("scene: 0 menu", s.Run("show"));
	}

	[Fact]
	public void EscapeOpensTheQuitDialogCancelClosesItAndQuitEnds()
	{
		ExampleSession s = new ExampleSession();
		Assert.DoesNotContain("QuitDialog", s.Run("escape", "show")); // the ad popup is open
		s.Run("press InHomeAdCloseButton");
		Assert.Contains("dialogs: QuitDialog", s.Run("escape", "show"));
		Assert.Contains("dialogs: none", s.Run("press CancelButton", "show"));
		Assert.Contains("[app] quit", s.Run("escape", "press QuitButton"));
		Assert.True(Host.Ended);
	}

	[Fact]
	public void RateOpensTheStorePageAndShareAsksTheDeviceToShareSubjectAndLink()
	{
		// Both presses run in one session without closing the ad popup first; only the printed URL
		// and the Android share intent line are checked.
		string shown = new ExampleSession().Run("press RateButton", "press ShareButton");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=ef.alfabetik", shown);
		Assert.Contains("action=android.intent.action.SEND type=text/plain android.intent.extra.SUBJECT=\"Alfabetik Karagöz\" "
			+ "android.intent.extra.TEXT=\"https://play.google.com/store/apps/details?id=ef.alfabetik\"", shown);
	}

	[Fact]
	public void TheAdPopupOpensAtEachStartUntilClosedOnceAndDownloadOpensItsStorePage()
	{
		ExampleSession s = new ExampleSession();
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=ef.wordchallenge", s.Run("press InHomeAdDownloadButton"));
		// Download did not close the popup, so it is back after a restart; once Close is pressed,
		// the next start opens with no dialog.
		s.Restart();
		Assert.Contains("dialogs: InHomeAd", s.Run("show"));
		s.Run("press InHomeAdCloseButton");
		s.Restart();
		Assert.Contains("dialogs: none", s.Run("show"));
	}

	[Fact]
	public void BannersShowAfterFiveSecondsWithoutATouchTopInTheMenuBottomInALevelAndATouchHidesThem()
	{
		ExampleSession s = new ExampleSession();
		Assert.DoesNotContain("[ad]", s.Run("press InHomeAdCloseButton"));
		// No banner shows right after the popup closes; 5 s without a touch bring it up at the top
		// in the menu.
		Assert.Contains("[ad] banner top shown", s.Run("wait 5"));
		Assert.Contains("[ad] banner hidden", s.Run("tap 3 3"));
		s.Run("press PlayButton", "wait 0.1", "press SkipButton", "wait 0.1");
		s.Run("press Level_1", "wait 0.2");
		// In a level the banner comes at the bottom, and a tap hides it again.
		Assert.Contains("[ad] banner bottom shown", s.Run("wait 5.1"));
		Assert.Contains("[ad] banner hidden", s.Run("tap 3 3"));
	}

	[Fact]
	public void TheMapUnlocksUpToThePlayersLevelAndAnUnlockedLevelSpendsALifeToOpen()
	{
		ExampleSession s = OnMap("press Player SetCurrLevel 3");
		string map = s.Run("show");
		Assert.Contains("Level_3 open, you", map);
		Assert.Contains("Level_4 locked", map);
		// Level 4 is locked, so PlayLevel 4 leaves lives at 5, while opening the unlocked Level_2
		// takes one, leaving 4.
		s.Run("press PlayerMarker PlayLevel 4");
		Assert.Contains("lives 5", s.Run("show"));
		s.Run("press Level_2", "wait 0.2");
		string level = s.Run("show");
		Assert.Contains("lives 4", level);
		Assert.Contains("playing: level 2 ", level);

		// no life left
		s.Run("press SettingsButton", "press BackButton", "wait 0.1");
		// From 4 lives, four DecreaseHealth calls leave 0, and pressing Level_1 then leaves the
		// scene on the map.
		for (int i = 0; i < 4; i++)
			s.Run("press Player DecreaseHealth");
		s.Run("press Level_1", "wait 0.1");
		Assert.Contains("scene: 1 map", s.Run("show"));
	}

	[Fact]
	public void TheGoldMarketOpensClosesAndEachBuyAddsItsCoinsKeptInPlayerDat()
	{
		ExampleSession s = OnMap();
		Assert.Contains("dialogs: GoldMarket", s.Run("press GoldMarketButton", "show"));
		// Gold starts at 10 here: Buy10 gives 20, Buy50 70, Buy100 170 and Buy500 670, each adding
		// the number in its name.
		Assert.Contains("GoldMarketCoins: 20", s.Run("press Buy10Button", "show"));
		Assert.Contains("GoldMarketCoins: 70", s.Run("press Buy50Button", "show"));
		Assert.Contains("GoldMarketCoins: 170", s.Run("press Buy100Button", "show"));
		Assert.Contains("GoldMarketCoins: 670", s.Run("press Buy500Button", "show"));
		Assert.Contains("dialogs: none", s.Run("press GoldMarketCloseButton", "show"));
		// After the restart the 670 gold still shows, read back from the saved player.
		s.Restart();
		Assert.Contains("gold 670", s.Run("show"));
	}
}
