/*
 * A static flag, shared by all dialog scripts, records whether a dialog is showing, and openers
 * check it before they open.
 */
using UnityEngine;

public class DialogManagerScript : MonoBehaviour {


	private static bool isAnyDialogVisibleNow = false;
	public static void SetVisible() {
		isAnyDialogVisibleNow = true;
	}
	public static void SetInvisible() {
		isAnyDialogVisibleNow = false;
	}
	public static bool IsDialogOpenable() {
		return !isAnyDialogVisibleNow;
	}
}
