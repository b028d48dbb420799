// Stand-in for the Unity engine: Application (data folder, platform, opening URLs, quitting,
// loading a level), AsyncOperation and Time (from the wall clock).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(StubHost.DataPath);
				return StubHost.DataPath;
			}
		}

		/// <summary>
		/// Android unless the host sets another.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
		}

		/// <summary>
		/// Prints, sets StubHost.QuitRequested and sends OnApplicationQuit (at the end of the frame
		/// when called during one).
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			StubHost.RequestQuit();
		}

		/// <summary>
		/// The scene switches at the end of the next frame; isDone turns true then.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			return StubHost.RequestScene(index, 1);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool _done;

		public bool isDone { get { return _done; } }
	}

	public static class Time
	{
		/// <summary>
		/// Seconds of wall time since the start (or StubHost.Reset) at the beginning of this frame.
		/// </summary>
		public static float time { get; private set; }

		/// <summary>
		/// Wall time since the last frame, at most 1/3 s as Unity's maximumDeltaTime.
		/// </summary>
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			float now = (float)StubHost.Now;
			deltaTime = frameCount == 0 ? 1f / 30 : Math.Min(now - time, 1f / 3);
			time = now;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = 0;
			frameCount = 0;
		}
	}
}
