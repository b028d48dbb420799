/*
 * Exercises Level and Player directly as components on new GameObjects, with no ExampleSession in
 * between. Each test first calls NewDataFolder, which points StubHost.DataPath at a new temporary
 * folder and then calls StubHost.Reset, so player.dat is written under a folder of its own. The
 * Player test resets again and clears the static Player.instance, so that a second Player loads
 * what the first one saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The missing classes and the save file, through the real classes in one process.
/// </summary>
public class GameClassesTests
{
	static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "wordgame-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		StubHost.DataPath = dir;
		StubHost.Reset();
		return dir;
	}

	[Fact]
	public void LoadLevelReadsTheLevelFileAndRefusesAMissingOne()
	{
		NewDataFolder();
		Level level = new GameObject("level").AddComponent<Level>();
		level._levelNo = 3;
		Assert.True(level.LoadLevel());
		Assert.Equal(Level.SCORETYPE.FALL, level._targetScoreType);
		Assert.Equal(25, level._moves);
		Assert.Equal(3, level._targetScore);
		Assert.Equal(2500, level._starPoint);

		level._levelNo = 99;
		Assert.False(level.LoadLevel());
	}

	[Fact]
	public void StarsComeAtAThirdTwoThirdsAndAllOfTheStarPoint()
	{
		NewDataFolder();
		Level level = new GameObject("level").AddComponent<Level>();
		level._starPoint = 300;
		// Star point 300 gives thresholds of 100, 200 and 300. A score of 99 gives 0 stars, 100
		// and 199 give 1, 200 and 299 give 2, and 300 gives 3, so reaching a threshold exactly
		// already counts.
		int[] scores = { 99, 100, 199, 200, 299, 300 };
		int[] stars = { 0, 1, 1, 2, 2, 3 };
		for (int i = 0; i < scores.Length; i++)
		{
			level._starScore = scores[i];
			Assert.Equal(stars[i], level.GetStarCountFromPoint());
		}
	}

	[Fact]
	public void SaveScoresKeepsTheBestScore()
	{
		NewDataFolder();
		Level level = new GameObject("level").AddComponent<Level>();
		level._levelNo = 2;
		level._starScore = 200;
		level.SaveScores();
		// The lower score saved second leaves the stored 200 in place, under the key built from
		// level number 2.
		level._starScore = 100;
		level.SaveScores();
		Assert.Equal(200, PlayerPrefs.GetInt("Level_2_score"));
	}

	[Fact]
	public void PlayerSavedIsLoadedFromPlayerDat()
	{
		string dir = NewDataFolder();
		Player player = new GameObject("player").AddComponent<Player>();
		player._gold = 77;
		player._currLevel = 4;
		player._featureMixCount = 2;
		Assert.True(player.DecreaseHealth());
		Assert.True(File.Exists(Path.Combine(dir, "player.dat")));

		// The loaded _health of 4 is what the earlier DecreaseHealth left, so health is saved
		// along with gold, level and the mix count.
		StubHost.Reset();
		Player.instance = null;
		Player loaded = new GameObject("player").AddComponent<Player>();
		Assert.Equal(77, loaded._gold);
		Assert.Equal(4, loaded._currLevel);
		Assert.Equal(2, loaded._featureMixCount);
		Assert.Equal(4, loaded._health);
	}
}
