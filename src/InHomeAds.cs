/*
 * A promotional dialog opened at start until it has been closed once. Closing stores a PlayerPrefs
 * flag, so later starts skip the dialog.
 */
using UnityEngine;

public class InHomeAds : MonoBehaviour {

	private Animator _animator;

	// Use this for initialization
	void Start () {
		_animator = GetComponent<Animator> ();

		if (!PlayerPrefs.HasKey ("wco") || PlayerPrefs.GetInt ("wco") != 1) {
			Open ();
		}
	}

	public void Open()
	{
		// Does nothing while the dialog manager does not allow a dialog to open.
		if (!DialogManagerScript.IsDialogOpenable ()) {
			return;
		}

		DialogManagerScript.SetVisible ();

		this._animator.Play ("FBConnectDialogOpen");

		AudioController.PlayDialogOpenS ();
	}

	public void Close()
	{
		DialogManagerScript.SetInvisible ();

		this._animator.Play("FBConnectDialogClose");

		AudioController.PlayDialogCloseS ();

		PlayerPrefs.SetInt ("wco", 1);
	}

	public void Download()
	{
		// Opens another app's store page.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=ef.wordchallenge");
	}
}
