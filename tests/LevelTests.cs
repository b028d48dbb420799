using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>
/// Level play through the example: the words swiped are fixed letters from the level
/// files; a word the game picks (the hint) is checked against the game's word list.
/// </summary>
public class LevelTests
{
	static readonly HashSet<string> _words = new HashSet<string>();

	static LevelTests()
	{
		string db = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "db_tr.json"));
		foreach (JsonElement w in JsonDocument.Parse(db).RootElement.GetProperty("words").EnumerateArray())
			_words.Add(w.GetString());
	}

	/// <summary>
	/// A fresh start, through the story to the map with the player's level set (to `reached` when
	/// given), then into that level with `wait` seconds of frames (fixed letters stay locked for
	/// their first 2 seconds).
	/// </summary>
	static ExampleSession Play(int level, double wait = 2.1, int reached = 0)
	{
		ExampleSession s = new ExampleSession();
		s.Run("press InHomeAdCloseButton", "press Player SetCurrLevel " + Math.Max(level, reached), "press PlayButton", "wait 0.1", "press SkipButton", "wait 0.1",
			"press Level_" + level, "wait " + wait.ToString(CultureInfo.InvariantCulture));
		return s;
	}

	/// <summary>
	/// The board that `show` printed: [x, y] is the cell's letter (or . # @) and its marks.
	/// </summary>
	static string[,] Board(string show)
	{
		string[,] b = new string[7, 9];
		foreach (string line in show.Split('\n'))
		{
			string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (line.StartsWith("  ") && t.Length == 8 && t[0].Length == 1 && char.IsDigit(t[0][0]))
			{
				for (int x = 0; x < 7; x++)
					b[x, t[0][0] - '0'] = t[x + 1];
			}
		}
		return b;
	}

	static int Count(string[,] b, Func<string, bool> cell)
	{
		return b.Cast<string>().Count(cell);
	}

	static string Player(string show)
	{
		return show.Split('\n').Last(l => l.StartsWith("player:"));
	}

	[Fact]
	public void LevelFileBuildsTheBoardAndCrushedCellsRefill()
	{
		ExampleSession s = Play(7, 2.6, 8);
		string[,] b = Board(s.Run("show"));
		// Level 7: cells off the board, fixed KALE with an extra-point A, 3 extra-point random letters;
		// every other cell got a random letter from the spawn row.
		Assert.Equal(new[] { "#", "#", "#", "#" }, new[] { b[0, 8], b[6, 8], b[0, 0], b[6, 1] });
		Assert.Equal(12, Count(b, c => c == "#"));
		Assert.Equal(new[] { "K", "A+", "L", "E" }, new[] { b[2, 5], b[3, 4], b[4, 3], b[5, 2] });
		Assert.Equal(4, Count(b, c => c.EndsWith("+")));
		Assert.Equal(0, Count(b, c => c == "."));
		s.Run("swipe 2 5 3 4 4 3 5 2", "wait 1");
		b = Board(s.Run("show"));
		Assert.Equal(0, Count(b, c => c == "."));

		// Level 8: locked letters on bubbles, bubbles under fixed letters and an extra-point L; no
		// specials, so nothing but its 6 bubbles counts towards its target of 6.
		s.Run("press SceneLoader LoadScene 1", "wait 0.1", "press Level_8", "wait 0.5");
		string show = s.Run("show");
		b = Board(show);
		Assert.Equal(new[] { "E!o", "R!o", "Bo", "Ao", "L+", "Ko", "Ao" }, new[] { b[2, 4], b[4, 4], b[1, 2], b[2, 1], b[3, 2], b[4, 1], b[5, 2] });
		Assert.Equal(0, Count(b, c => c == "@"));
		Assert.Contains("target 0/6,", show);
	}

	[Fact]
	public void LettersAreTappedOrSwipedIntoWords()
	{
		ExampleSession s = Play(5);
		// K, A: no word, only selected; a letter not next to the last clears the chain.
		string show = s.Run("tap 1 6", "tap 2 6", "show");
		Assert.Contains("WordText: KA\n", show);
		Assert.DoesNotContain("LetterPop", show);
		Assert.Equal(new[] { "K*", "A*" }, new[] { Board(show)[1, 6], Board(show)[2, 6] });
		show = s.Run("tap 3 3", "show");
		Assert.DoesNotContain("WordText", show);
		Assert.Equal(0, Count(Board(show), c => c.Contains("*") || c.Contains("=")));

		// Swiped, KAR is crushed at once; each letter leaving its selected state pops (SoundPlayer).
		show = s.Run("swipe 1 6 2 6 3 6");
		Assert.Contains("[answers] WORD FIND WORD=KAR", show);
		Assert.Equal(4, show.Split("[audio] play LetterPop").Length);
		// Tapped, ELMA shows the word, its points and its award (an extra-point letter) until tapped again.
		show = s.Run("tap 3 3", "tap 4 3", "tap 5 2", "tap 4 2", "show");
		Assert.Contains("WordText: ELMA\n", show);
		Assert.Contains("WordPointText: +75", show);
		Assert.Contains("award spriteExtPoint", show);
		Assert.Equal(4, Count(Board(show), c => c.EndsWith("=")));
		Assert.Contains("[answers] WORD FIND WORD=ELMA", s.Run("tap 4 2", "wait 1"));
		// DOUBLEWORD: a 3-letter word counts for the first target, a 4-letter one for the second.
		show = s.Run("show");
		Assert.Contains("moves 18, target 1/4, 1/2", show);
		Assert.Contains("TargetScoreText: 1/4x3 harf", show);
		Assert.Contains("TargetScoreText2: 1/2x4 harf", show);
	}

	[Fact]
	public void ACrushedWordScoresSpendsAMoveAndFillsTheBar()
	{
		ExampleSession s = Play(7);
		string show = s.Run("swipe 2 5 3 4 4 3 5 2", "wait 1", "show");
		// K, L, E 1 point x15 each, the extra-point A 1 x25; level 7 counts words of 4 letters.
		Assert.Contains("moves 19, target 1/4, stars 70/2500, score bar 2%", show);
		Assert.Contains("MovesText: 19", show);
		Assert.Contains("TargetScoreText: 1/4x4 harf", show);
	}

	[Fact]
	public void ReachingTheGoalEndsTheLevelWithRewards()
	{
		ExampleSession s = Play(1, 0.1);
		for (int i = 0; i < 15; i++)
			s.Run("tap 3 -1");
		// ALFABETİK (9 letters): its K stays as a blaster of both lines and the corners.
		string show = s.Run("swipe 1 6 1 5 1 4 1 3 1 2 2 2 3 2 4 2 5 2", "wait 0.6", "show");
		Assert.Equal("K-|x", Board(show)[5, 2]);
		Assert.Contains("target 240/600", show);
		// KAL through the blaster crushes its lines: the goal (600 points) is reached.
		show = s.Run("swipe 5 2 4 2 4 1", "wait 0.1", "show");
		Assert.Contains("[audio] play blasterCrush1", show);
		Assert.Contains("dialogs: LevelCompletedText\n", show);
		Assert.Contains("moves 13", show);
		show = s.Run("wait 9.2", "show");
		// The 4 moves left became blasters that fired, then the dialog opened.
		Assert.Contains("moves 9", show);
		Assert.Contains("[audio] play blasterCrush1", show);
		Assert.Contains("LevelCompletedTitle: 1. Bölüm Tamamlandı!", show);
		int points = int.Parse(show.Split("LevelCompletedPoints: Puan:")[1].Split('\n')[0]);
		int stars = show.Split("=spriteStar,").Length - 1 + (show.Contains("=spriteStarBig)") ? 1 : 0);
		Assert.True(stars >= 1 && stars == (points >= 1500 ? 3 : points >= 1000 ? 2 : 1));
		Assert.Contains("[ad] interstitial shown", show);
		// A gold a star, the life spent on the level back, the next level open, the score kept.
		Assert.Contains("player: level 2, lives 5, gold " + (10 + stars) + ",", show);
		Assert.Contains("\"Level_1_score\":" + points, File.ReadAllText(Path.Combine(s.DataDir, "prefs.json")));
		show = s.Run("press LevelCompletedCloseButton", "wait 0.1", "show");
		Assert.Contains("scene: 1 map", show);
		Assert.Contains("Level_2 open, you", show);
	}

	[Fact]
	public void RunningOutOfMovesOpensTheDialogAndCloseGoesToTheMap()
	{
		ExampleSession s = Play(5, 0.5);
		s.Run("press GameManager DecreaseMoves 19");
		string show = s.Run("swipe 1 6 2 6 3 6", "show");
		Assert.Contains("dialogs: MovesOverDialog\n", show);
		Assert.Contains("MovesOverMessage: Hamlen bitti! 9 altına 4 hamle al.", show);
		Assert.Contains("scene: 1 map", s.Run("press MovesOverCloseButton", "wait 0.1", "show"));
	}

	[Fact]
	public void BuyGivesFourMovesForNineGoldOrSaysThereIsNotEnoughAndTheAdAndMarketHelp()
	{
		ExampleSession s = Play(5, 0.5);
		s.Run("press GameManager DecreaseMoves 19", "swipe 1 6 2 6 3 6");
		string show = s.Run("press BuyMovesButton", "show");
		Assert.Contains("dialogs: none", show);
		Assert.Contains("gold 1,", show);
		Assert.Contains("moves 4,", show);
		// 1 gold: the message says so and the dialog stays.
		show = s.Run("press GameManager DecreaseMoves 4", "press BuyMovesButton", "show");
		Assert.Contains("dialogs: MovesOverDialog\n", show);
		Assert.Contains("MovesOverMessage: Yeterli altının yok!", show);
		Assert.Contains("moves 0,", show);
		// The rewarded video gives the 4 moves.
		show = s.Run("press WatchAdButton", "show");
		Assert.Contains("[ad] rewarded video watched", show);
		Assert.Contains("dialogs: none", show);
		Assert.Contains("moves 4,", show);
		// The gold market opens in its place and gives it back with the gold bought.
		show = s.Run("press GameManager DecreaseMoves 4", "press MovesOverGoldButton", "show");
		Assert.Contains("dialogs: GoldMarket\n", show);
		Assert.Contains("GoldMarketCoins: 1\n", show);
		show = s.Run("press Buy10Button", "press GoldMarketCloseButton", "show");
		Assert.Contains("dialogs: MovesOverDialog\n", show);
		Assert.Contains("MovesOverCoins: 11", show);
	}

	[Fact]
	public void Level8GoalGivesTheBlasterBoosterWhichMakesOneBlaster()
	{
		ExampleSession s = Play(8);
		// BUBBLE: a crushed letter bursts the bubble under it, a locked one too while it is only
		// unlocked: ELA and ROL over the locked E and R, then BAL and KAR.
		string all = s.Run("swipe 2 4 1 5 1 6", "wait 0.6", "swipe 4 4 5 5 5 6", "wait 0.6", "swipe 1 2 2 1 3 2", "wait 0.6",
			"swipe 4 1 5 2 6 3", "wait 0.6", "show");
		Assert.Contains("target 6/6, ", all);
		Assert.Equal(0, Count(Board(all), c => c.EndsWith("o")));
		all = s.Run("wait 9.2", "show");
		Assert.Contains("LevelCompletedTitle: 8. Bölüm Tamamlandı!", all);
		Assert.Contains(", blaster 1", Player(all));

		s.Run("press LevelCompletedCloseButton", "wait 0.1", "press Level_5", "wait 0.5");
		string show = s.Run("press BlasterButton", "show");
		Assert.Contains(", blaster 0", Player(show));
		Assert.Equal(1, Count(Board(show), c => c.Contains("-") || c.Contains("|")));
		// It fires a second later; with none left the button does nothing.
		Assert.Contains("[audio] play blasterCrush1", s.Run("wait 1.1"));
		int blasters = Count(Board(s.Run("show")), c => c.Contains("-") || c.Contains("|"));
		show = s.Run("press BlasterButton", "wait 1.1", "show");
		Assert.Equal(blasters, Count(Board(show), c => c.Contains("-") || c.Contains("|")));
		Assert.DoesNotContain("blasterCrush", show);
		Assert.Contains(", blaster 0", Player(show));
		// The spent blaster was saved.
		s.Restart();
		Assert.Contains(", blaster 0", Player(s.Run("show")));
	}

	[Fact]
	public void AfterFifteenSecondsWithoutATouchAHintSelectsAWord()
	{
		ExampleSession s = Play(5, 0.1);
		string show = s.Run("wait 14", "show");
		Assert.DoesNotContain("WordText", show);
		show = s.Run("wait 3.7", "show");
		string[,] b = Board(show);
		string word = show.Split("WordText: ")[1].Split('\n')[0];
		Assert.Contains(word, _words);
		Assert.Equal(3, word.Length);
		Assert.Equal(3, Count(b, c => c.EndsWith("=")));
	}

	[Fact]
	public void TheTutorialMovesAStepOnEachTapAndIsPassedOnce()
	{
		ExampleSession s = Play(1, 0.1);
		Assert.Contains("KaragozText: Merhaba! Ben Karagöz.", s.Run("show"));
		// a tap on a letter is not one on the guide
		Assert.Contains("KaragozText: Merhaba! Ben Karagöz.", s.Run("tap 1 6", "show"));
		string show = s.Run("tap 3 -1", "show");
		Assert.DoesNotContain("Merhaba", show);
		Assert.Contains("KaragozText: ", show);
		// Step 8: the finger traces ALFABETİK over level 1's letters, then back to ALFABET.
		for (int i = 0; i < 7; i++)
			s.Run("tap 3 -1");
		show = s.Run("wait 1", "show");
		Assert.Contains("WordText: ALFABET\n", show);
		Assert.Equal(7, Count(Board(show), c => c.EndsWith("=")));
		// Step 11: KARA.
		show = s.Run("tap 3 -1", "tap 3 -1", "tap 3 -1", "wait 0.6", "show");
		Assert.Contains("WordText: KARA\n", show);
		for (int i = 0; i < 3; i++)
			s.Run("tap 3 -1");
		Assert.Contains("KaragozText: Başarılar!", s.Run("show"));
		Assert.False(File.Exists(Path.Combine(s.DataDir, "_tutorials.dat")));
		Assert.DoesNotContain("KaragozText", s.Run("tap 3 -1", "show"));
		Assert.True(File.Exists(Path.Combine(s.DataDir, "_tutorials.dat")));

		s.Restart();
		Assert.DoesNotContain("KaragozText", s.Run("press PlayButton", "wait 0.1", "press Level_1", "wait 0.1", "show"));
	}

	[Fact]
	public void ASpecialAtTheBottomBurstsAndLevel3GivesTheMixBooster()
	{
		// FALL: specials on row 2 over ARI and KAR, held for their first 5 s; row 0 is off the board,
		// so a special that falls to row 1 bursts and counts.
		ExampleSession s = Play(3, 5.5, 6);
		string[,] b = Board(s.Run("show"));
		Assert.Equal(new[] { "@", "@", "@", "A", "R", "I", "K", "A", "R" }, new[] { b[1, 2], b[3, 2], b[5, 2], b[1, 1], b[2, 1], b[3, 1], b[4, 1], b[5, 1], b[6, 1] });
		string show = s.Run("swipe 1 1 2 1 3 1", "wait 0.5", "show");
		Assert.Contains("effect: starburst", show);
		Assert.Contains("[audio] play StarBurst", show);
		Assert.Contains("target 2/3", show);
		Assert.Equal("@", Board(show)[5, 2]);
		Assert.DoesNotContain("effect: starburst", s.Run("wait 1.8", "show"));

		int mix = int.Parse(Player(show).Split("mix ")[1].Split(',')[0]);
		show = s.Run("swipe 4 1 5 1 6 1", "wait 9.8", "show");
		Assert.Contains("LevelCompletedTitle: 3. Bölüm Tamamlandı!", show);
		Assert.Contains("mix " + (mix + 1) + ",", Player(show));

		// The mix booster shuffles the letters but the locked ones, and spends one.
		s.Run("press LevelCompletedCloseButton", "wait 0.1", "press Level_6", "wait 2.6");
		string[,] before = Board(s.Run("show"));
		Assert.Equal(0, Count(before, c => c == "."));
		show = s.Run("press MixButton", "show");
		string[,] after = Board(show);
		Assert.Contains("mix " + mix + ",", Player(show));
		Assert.NotEqual(before, after);
		Assert.Equal(new[] { "S!", "K!", "T!", "L!", "A!", "E!" }, new[] { after[1, 6], after[5, 6], after[2, 4], after[4, 4], after[1, 2], after[5, 2] });
	}

	[Fact]
	public void BlastersGrowWithTheWordLength()
	{
		ExampleSession s = Play(1, 0.1);
		for (int i = 0; i < 15; i++)
			s.Run("tap 3 -1");
		// 6 letters, ALFABE: a blaster of both lines on its last letter, as its award showed.
		string show = s.Run("tap 2 5", "tap 1 5", "tap 1 4", "tap 1 3", "tap 1 2", "tap 2 2", "show");
		Assert.Contains("award spriteBlaster4", show);
		Assert.Equal("E-|", Board(s.Run("tap 2 2", "show"))[2, 2]);
		// 5 letters, KATİL: a horizontal one.
		show = s.Run("tap 2 1", "tap 3 1", "tap 3 2", "tap 4 2", "tap 4 1", "show");
		Assert.Contains("award spriteBlaster2", show);
		Assert.Equal("L-", Board(s.Run("tap 4 1", "show"))[4, 1]);
	}

	[Fact]
	public void OnlyWordsOfTheLevelsLengthCountAndLockedLettersAreOnlyUnlocked()
	{
		// WORD, 3 letters: ELMA does not count, ARI does.
		ExampleSession s = Play(2, 0.5, 6);
		Assert.Contains("target 0/6", s.Run("swipe 5 7 5 6 5 5 5 4", "show"));
		Assert.Contains("target 1/6", s.Run("swipe 2 3 3 3 4 3", "show"));
		// STAR: points count; crushed locked letters T and L stay, unlocked.
		s.Run("press SceneLoader LoadScene 1", "wait 0.1", "press Level_6", "wait 2.6");
		string show = s.Run("swipe 2 4 3 3 4 4", "wait 0.5", "show");
		Assert.Contains("target 45/1500", show);
		Assert.Equal(new[] { "T", "L" }, new[] { Board(show)[2, 4], Board(show)[4, 4] });
	}
}
