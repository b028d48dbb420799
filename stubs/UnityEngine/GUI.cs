// Stand-in for the Unity engine's immediate GUI: GUI.Label prints its text ("[gui] ..."), only
// when it differs from the last one printed.
using System;

namespace UnityEngine
{
	public class GUI
	{
		internal static string _last;

		public static void Label(Rect position, string text)
		{
			if (text == _last)
				return;
			_last = text;
			Console.WriteLine("[gui] " + text);
		}
	}
}
