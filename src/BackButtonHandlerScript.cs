/*
 * When Escape is pressed and no other dialog is visible, opens a dialog and handles its two
 * buttons: one quits the application and the other closes the dialog.
 */
using UnityEngine;

public class BackButtonHandlerScript : MonoBehaviour {

	Animator _anim;
	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!DialogManagerScript.IsDialogOpenable())
				return;
			DialogManagerScript.SetVisible();
			_anim.Play("BackButtonHandlerOpen");
			AudioController.PlayDialogOpenS();
		}
	}

	public void QuitButton_Clicked() {
		Application.Quit ();
	}

	public void CancelButton_Clicked() {
		// Clearing the shared flag lets Escape or another dialog open again.
		DialogManagerScript.SetInvisible ();
		_anim.Play ("BackButtonHandlerClose");
		AudioController.PlayDialogCloseS ();
	}
}
