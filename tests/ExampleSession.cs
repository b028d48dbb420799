using System;
using System.IO;
using Xunit;

// The example's host and the engine stand-in are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example as a user does: a fresh start on a new data folder, then command lines;
/// Run gives back what the program printed meanwhile.
/// </summary>
public class ExampleSession
{
	static readonly string Root = Path.Combine(Path.GetTempPath(), "wordgame-tests");
	public readonly string DataDir = Path.Combine(Root, Path.GetRandomFileName());
	/// <summary>
	/// Everything the program printed since the start.
	/// </summary>
	public string Printed = "";

	static ExampleSession()
	{
		if (Directory.Exists(Root))
			Directory.Delete(Root, true);
	}

	/// <summary>
	/// files: name and content pairs written into the data folder before the start.
	/// </summary>
	public ExampleSession(params string[] files)
	{
		Directory.CreateDirectory(DataDir);
		for (int i = 0; i + 1 < files.Length; i += 2)
			File.WriteAllText(Path.Combine(DataDir, files[i]), files[i + 1]);
		Capture(() => Host.Start(DataDir));
	}

	/// <summary>
	/// The same data folder started again, as the next start of the program.
	/// </summary>
	public string Restart()
	{
		return Capture(() => { Host.Stop(); Host.Start(DataDir); });
	}

	public string Run(params string[] lines)
	{
		return Capture(() =>
		{
			foreach (string line in lines)
				Host.Execute(line);
		});
	}

	string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		Printed += output.ToString();
		return output.ToString();
	}
}
