// The start: a console program that does Unity's part for the game's scripts. It builds the
// scenes in code (Scenes.cs), runs the frame loop of the UnityEngine stand-in and reads commands
// from standard input, one a line. What the stand-ins print, and `show`, is its screen.
//
// Setting: the data folder (saves, prefs, the stand-ins' stores): `--data <dir>`, else the
// environment variable WORDGAME_DATA, else ./data.
//
// Commands (after each one, frames run for 0.2 s, or until the loading screen shows):
//   press <object> [<method>] [<arg>]  without a method: click the object's Button (when on screen
//                                      and interactable); with one: call that public method of a
//                                      script on the object; the arg is an int, a string or the name
//                                      of an object with the component asked for (e.g. a Toggle)
//   tap <x> <y>                        touch Began, then Ended, on board cell x 0..6, y 0..8
//                                      (y -1: the strip under the board where the guide stands)
//   swipe <x1> <y1> <x2> <y2> ...      touch Began and Moved on the first cell, Moved over each
//                                      next, Ended on the last
//   type <input field> <text...>       set an InputField's text
//   toggle <toggle> on|off             set a Toggle (its listeners run)
//   escape                             the Escape (Android back) key
//   wait <seconds>                     run frames for that long
//   show                               the scene, the open dialogs, the texts (and toggles) on
//                                      screen, the board (level), the markers (map), the player
//   quit                               end (so do end of input and Application.Quit)
// An object is named by its GameObject name; `name#2` is the second active object of that name.
// Controls in a closed dialog are off screen: they cannot be pressed, typed into or toggled.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// A fresh start: clears the engine and the scripts' statics, as a new process has them, and
	/// opens the main menu.
	/// </summary>
	public static void Start(string dataDir)
	{
		StubHost.Reset();
		StubHost.DataPath = dataDir;
		StubHost.BuildScene = Scenes.Build;
		// The device's language, which a first start adopts.
		CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("tr-TR");
		DialogManagerScript.SetInvisible();
		SuggestManager.pause = false;
		SuggestManager.SetFound(false);
		SetStatic(typeof(ReklamScript), "_banner", 0);
		if (Facebook.Unity.FB.IsLoggedIn)
			Facebook.Unity.FB.LogOut();
		StubHost.LoadScene(0);
		Step(0.2, true);
	}

	/// <summary>
	/// The end of the program is the application quitting (OnApplicationQuit), unless it already did.
	/// </summary>
	public static void Stop()
	{
		if (!StubHost.QuitRequested)
			Application.Quit();
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	public static bool Ended { get { return StubHost.QuitRequested; } }

	/// <summary>
	/// Runs one command line; false for quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return true;
		int events = 0;
		try
		{
			if (!Run(a, line, ref events))
				return false;
		}
		catch (FormatException)
		{
			Console.WriteLine("? not a number in: " + line);
			return true;
		}
		if (a[0] != "show" && a[0] != "wait")
			Step(0.2, true, events + 1);
		return true;
	}

	static bool Run(string[] a, string line, ref int events)
	{
		switch (a[0])
		{
			case "quit":
				Stop();
				return false;
			case "show":
				Display.Print();
				break;
			case "wait":
				Step(a.Length > 1 ? double.Parse(a[1], CultureInfo.InvariantCulture) : 1, false);
				break;
			case "press":
				if (a.Length > 1)
					Press(a[1], a.Length > 2 ? a[2] : null, a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : null);
				break;
			case "tap":
				if (a.Length > 2)
				{
					StubHost.Touch(Cell(a[1], a[2]), TouchPhase.Began);
					StubHost.Touch(Cell(a[1], a[2]), TouchPhase.Ended);
					events = 2;
				}
				break;
			case "swipe":
				List<Vector2> cells = new List<Vector2>();
				for (int i = 1; i + 1 < a.Length; i += 2)
					cells.Add(Cell(a[i], a[i + 1]));
				if (cells.Count > 0)
				{
					StubHost.Touch(cells[0], TouchPhase.Began);
					foreach (Vector2 c in cells)
						StubHost.Touch(c, TouchPhase.Moved);
					StubHost.Touch(cells[cells.Count - 1], TouchPhase.Ended);
					events = cells.Count + 2;
				}
				break;
			case "type":
				string[] t = line.Trim().Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
				InputField field = t.Length > 1 ? Get<InputField>(t[1]) : null;
				if (field != null)
					field.text = t.Length > 2 ? t[2].Trim() : "";
				break;
			case "toggle":
				Toggle toggle = a.Length > 2 ? Get<Toggle>(a[1]) : null;
				if (toggle != null)
					toggle.isOn = a[2] == "on";
				break;
			case "escape":
				StubHost.Key(KeyCode.Escape);
				events = 1;
				break;
			default:
				Console.WriteLine("? unknown command: " + a[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// Frames for that long (at least minFrames); a command's frames stop early once the loading
	/// screen shows, so `show` can see it.
	/// </summary>
	static void Step(double seconds, bool stopOnLoading, int minFrames = 1)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 0; !StubHost.QuitRequested && (i < minFrames || clock.Elapsed.TotalSeconds < seconds); i++)
		{
			StubHost.Run(0);
			if (stopOnLoading && i + 1 >= minFrames && GameObject.Find("LoadingCanvas") != null)
				return;
		}
	}

	/// <summary>
	/// The screen point of a board cell: cell (x, y) is at world (-3 + x, -4.5 + y), 100 pixels a
	/// unit from the centre of the 700x1200 screen.
	/// </summary>
	static Vector2 Cell(string x, string y)
	{
		return new Vector2((-3 + int.Parse(x)) * 100 + 350, (-4.5f + int.Parse(y)) * 100 + 600);
	}

	/// <summary>
	/// The active object of that name (`name#n`: the n-th).
	/// </summary>
	public static GameObject Find(string name)
	{
		int n = 1, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			name = name.Substring(0, hash);
		foreach (UnityEngine.Object o in StubHost.AllObjects)
		{
			GameObject g = o as GameObject;
			if ((object)g != null && g.name == name && g.activeInHierarchy && --n == 0)
				return g;
		}
		return null;
	}

	/// <summary>
	/// A control on screen: active, and not in a closed dialog (which is off screen).
	/// </summary>
	static T Get<T>(string name) where T : Component
	{
		GameObject g = Find(name);
		T c = g == null ? null : g.GetComponent<T>();
		if (c == null)
			Console.WriteLine("? no active " + typeof(T).Name + " named " + name);
		else if (!Display.Visible(g))
			Console.WriteLine("? " + name + " is in a closed dialog");
		else
			return c;
		return null;
	}

	static void Press(string name, string method, string arg)
	{
		GameObject g = Find(name);
		if (g == null)
		{
			Console.WriteLine("? no active object named " + name);
			return;
		}
		if (method == null)
		{
			Button b = Get<Button>(name);
			if (b != null && !b.interactable)
				Console.WriteLine("? " + name + " is not interactable");
			else if (b != null)
				b.onClick.Invoke();
			return;
		}
		foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != method || ps.Length != (arg == null ? 0 : 1))
					continue;
				object[] args = arg == null ? null : new object[] { Arg(arg, ps[0].ParameterType) };
				if (args != null && args[0] == null)
					continue;
				try
				{
					m.Invoke(script, args);
				}
				catch (TargetInvocationException e)
				{
					UnityEngine.Debug.LogException(e.InnerException);
				}
				return;
			}
		}
		Console.WriteLine("? no public method " + method + (arg == null ? "()" : "(" + arg + ")") + " on " + name);
	}

	static object Arg(string s, Type type)
	{
		int i;
		if (type == typeof(int))
			return int.TryParse(s, out i) ? (object)i : null;
		if (type == typeof(string))
			return s;
		GameObject g = typeof(Component).IsAssignableFrom(type) ? Find(s) : null;
		return g == null ? null : g.GetComponent(type);
	}
}

static class Program
{
	static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		// StubHost.DataPath is WORDGAME_DATA, else ./data.
		int at = Array.IndexOf(args, "--data");
		Host.Start(Path.GetFullPath(at >= 0 && at + 1 < args.Length ? args[at + 1] : StubHost.DataPath));
		string line;
		while (!Host.Ended && (line = Console.ReadLine()) != null && Host.Execute(line))
		{
		}
		Host.Stop();
	}
}
