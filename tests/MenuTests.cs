using System.IO;
using Xunit;

public class MenuTests
{
	[Fact]
	public void PlayOpensTheStoryFirstAndTheMapOnceTheStoryHasRun()
	{
		ExampleSession s = new ExampleSession();
		s.Run("press InHomeAdCloseButton", "press PlayButton", "wait 0.5");
		Assert.Contains("scene: 3 story", s.Run("show"));
		s.Run("press SkipButton", "wait 0.5");
		Assert.True(File.Exists(Path.Combine(s.DataDir, "_story.dat")));
		Assert.Contains("scene: 1 map", s.Run("show"));
		s.Restart();
		s.Run("press PlayButton", "wait 0.5");
		Assert.Contains("scene: 1 map", s.Run("show"));
	}
}
