// The `show` command: what the screen would show, as text: the scene, the open dialogs (with their
// images' sprites), the texts the scripts set, the board (level), the markers (map) and the player.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Display
{
	public static void Print()
	{
		int scene = StubHost.ActiveScene;
		// A negative scene index prints "none" instead of indexing Scenes.Names, so the name
		// lookup runs only for 0 and above.
		Console.WriteLine("scene: " + scene + " " + (scene >= 0 ? Scenes.Names[scene] : "none"));
		List<string> open = new List<string>();
		foreach (GameObject d in Scenes.Dialogs)
		{
			if (!IsOpen(d))
				continue;
			List<string> images = new List<string>();
			// Only images that have a sprite are listed, so a dialog whose images all lack sprites
			// prints as its bare name.
			foreach (Image i in d.GetComponentsInChildren<Image>())
			{
				if (i.sprite != null)
					images.Add(i.name + "=" + (i.sprite.name == "" ? "picture" : i.sprite.name));
			}
			open.Add(d.name + (images.Count > 0 ? " (" + string.Join(", ", images) + ")" : ""));
		}
		Console.WriteLine("dialogs: " + (open.Count > 0 ? string.Join("; ", open) : "none"));
		Console.WriteLine("texts:");
		foreach (UnityEngine.Object o in StubHost.AllObjects)
		{
			// Only TextMesh, Text, InputField and Toggle give a value, and a toggle gives "on" or
			// "off"; any other object gives null and the check below skips it.
			string text = o is TextMesh ? ((TextMesh)o).text : o is Text ? ((Text)o).text : o is InputField ? ((InputField)o).text
				: o is Toggle ? (((Toggle)o).isOn ? "on" : "off") : null;
			// The cast to Component is reached only for those four component types, because every
			// other object has null text and the && stops first.
			if (!string.IsNullOrEmpty(text) && Visible(((Component)o).gameObject))
				Console.WriteLine("  " + o.name + ": " + text.Replace("\n", " "));
		}
		foreach (UnityEngine.Object o in StubHost.AllObjects)
		{
			// One "effect" line is printed for each active starburst, so two live bursts print it
			// twice.
			if (o is starbust_3 && ((Component)o).gameObject.activeInHierarchy)
				Console.WriteLine("effect: starburst");
		}
		// The corner tile (0, 0) decides whether the board has been built; until it exists the
		// board is not printed.
		if (scene == 2 && BoardManagerScript._tileMatrix[0, 0] != null)
			Board();
		if (scene == 1)
			Map();
		Player p = Player.instance;
		if (p == null)
			return;
		Console.WriteLine("player: level " + p._currLevel + ", lives " + p._health + ", gold " + p._gold + ", boosters: mix "
			+ p._featureMixCount + ", blaster " + p._featureLineBlasterCount + (string.IsNullOrEmpty(p._fbname) ? "" : ", name " + p._fbname));
		Level l = p._playingLevel;
		GameAndIndicatorManager g = UnityEngine.Object.FindObjectOfType<GameAndIndicatorManager>();
		// This needs scene 2, a level being played and a GameAndIndicatorManager in the scene. A
		// fillAmount of 0.456 prints as 45%, and the second target is shown only for DOUBLEWORD
		// levels.
		if (scene == 2 && l != null && g != null)
			Console.WriteLine("playing: level " + l._levelNo + " (" + l._targetScoreType + "), moves " + l._moves + ", target " + l._score + "/" + l._targetScore
				+ (l._targetScoreType == Level.SCORETYPE.DOUBLEWORD ? ", " + l._score2 + "/" + l._targetScore2 : "") + ", stars " + l._starScore + "/" + l._starPoint
				+ ", score bar " + (int)(g._scoreBarImage.fillAmount * 100) + "%" + (g._awardImage.gameObject.activeSelf ? ", award " + g._awardImage.sprite.name : "")
				+ (g._targetReachedImage.gameObject.activeSelf ? ", target reached" : "") + (g._targetReachedImage2.gameObject.activeSelf ? ", target 2 reached" : ""));
	}

	/// <summary>
	/// Open while active and its animator is not in a closing state (or in none).
	/// </summary>
	public static bool IsOpen(GameObject dialog)
	{
		if (dialog == null || !dialog.activeInHierarchy)
			return false;
		// Every dialog built by Scenes.Dialog gets an Animator, so this lookup has a component to
		// read.
		string state = dialog.GetComponent<Animator>().CurrentState;
		// For example, a state "SettingsOpen" counts as open, while "SettingsClose" or no state
		// counts as closed.
		return state != null && !state.EndsWith("Close");
	}

	/// <summary>
	/// Active and not inside a closed dialog (a closed dialog is off screen).
	/// </summary>
	public static bool Visible(GameObject g)
	{
		if (!g.activeInHierarchy)
			return false;
		// The walk starts at the object itself, so a closed dialog is hidden, and so is any child
		// of it at any depth.
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			if (Scenes.Dialogs.Contains(t.gameObject) && !IsOpen(t.gameObject))
				return false;
		}
		return true;
	}

	/// <summary>
	/// Rows 8 (top) to 0; a cell is its letter and marks, '.' empty, '#' no cell.
	/// </summary>
	static void Board()
	{
		Console.WriteLine("board: ! locked, + extra point, o bubble, @ special, - | x blaster, * selected, = in a word");
		// Rows run from 8 down to 0 so the top of the board prints first; x runs over the 7
		// columns 0..6.
		for (int y = 8; y >= 0; y--)
		{
			StringBuilder row = new StringBuilder("  " + y + " ");
			for (int x = 0; x < 7; x++)
			{
				TileObject tile = BoardManagerScript._tileMatrix[x, y];
				BaseBoardObject o = BoardManagerScript._letterMatrix[x, y];
				LetterObject l = o as LetterObject;
				// Any board object that is not a LetterObject shows as "@". A letter shows as its
				// own character, with its marks appended below.
				string cell = tile == null || !tile._isActive ? "#" : o == null ? "." : l == null ? "@" : l._letter;
				if (l != null)
				{
					Sprite bg = l._bgImage.sprite;
					// The marks are appended in a fixed order. Lock, selected and in-a-word are
					// found by comparing the background sprite, so only one of "*" and "=" can
					// appear. For example, a locked letter A with an extra point prints "A!+".
					cell += (bg == l._spriteLockedState ? "!" : "") + (l._isExtraPoint ? "+" : "") + (l._lineBlasterHorizontal ? "-" : "")
						+ (l._lineBlasterVertical ? "|" : "") + (l._lineBlasterCorner ? "x" : "")
						+ (bg == l._spriteSelectedState ? "*" : bg == l._spriteInAWordState ? "=" : "");
				}
				if (BoardManagerScript._bubbleMatrix[x, y] != null)
					cell += "o";
				// Padding each cell to 5 characters lines the columns up with the footer. A cell
				// of 5 or more characters, such as "A!+-o", leaves no gap before the next cell.
				row.Append(cell.PadRight(5));
			}
			// TrimEnd drops the padding after the last cell.
			Console.WriteLine(row.ToString().TrimEnd());
		}
		Console.WriteLine("    0    1    2    3    4    5    6");
	}

	/// <summary>
	/// Each level marker: open or locked, the player's marker, friends' markers beside it.
	/// </summary>
	static void Map()
	{
		// Scenes.Map tags these two objects. The world must exist here, while the player marker
		// may be absent.
		GameObject world = GameObject.FindGameObjectWithTag("LevelWorld");
		GameObject me = GameObject.FindGameObjectWithTag("PlayerUI");
		Console.WriteLine("map:");
		// Enumerating a Transform yields only its direct children, which are the level markers.
		foreach (Transform marker in world.transform)
		{
			// Every marker must carry a Button; Scenes.Map builds each one with Btn.
			string line = "  " + marker.name + (marker.GetComponent<Button>().interactable ? " open" : " locked");
			// "you" is printed only when the player marker sits at the marker's position.
			if (me != null && me.transform.position == marker.position)
				line += ", you";
			// GetComponentsInChildren searches the marker itself and all its descendants.
			foreach (FriendScoreItem f in marker.GetComponentsInChildren<FriendScoreItem>())
				line += ", friend at " + f._score + (f._img.sprite != null ? " (with picture)" : "");
			Console.WriteLine(line);
		}
	}
}
