/*
 * Opens and closes a dialog by playing its animator state and a sound, opening only when
 * DialogManagerScript allows it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class FBConnectDialog : MonoBehaviour
{
	private Animator _animator;

	// Use this for initialization
	void Start ()
	{
		// Open and Close use this cached animator, so they need Start to have run first.
		_animator = GetComponent<Animator>();
	}
	
	public void Open()
	{
		// Close has no matching check.
		if (!DialogManagerScript.IsDialogOpenable())
			return;

		DialogManagerScript.SetVisible();
		_animator.Play("FBConnectDialogOpen");
		AudioController.PlayDialogOpenS();
	}

	public void Close()
	{
		DialogManagerScript.SetInvisible();
		_animator.Play("FBConnectDialogClose");
		AudioController.PlayDialogCloseS();
	}
}
