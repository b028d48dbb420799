/*
 * Shows and hides a dialog with open or close animation and sound, asking DialogManagerScript
 * first whether opening is allowed.
 */
using UnityEngine;

public class FBRequestsDialog : MonoBehaviour {

	Animator _animator;
	
	
	// Use this for initialization
	void Start () {
		_animator = this.GetComponent<Animator>();
	}
	
	
	public void Open()
	{
		// Refused opens change nothing; Close runs unconditionally.
		if (!DialogManagerScript.IsDialogOpenable())
		{	
			return;
		}
		
		DialogManagerScript.SetVisible();
		
		_animator.Play ("FBRequestsDialogOpen");

		AudioController.PlayDialogOpenS();
	}
	
	
	public void Close()
	{
		DialogManagerScript.SetInvisible();

		_animator.Play ("FBRequestsDialogClose");

		AudioController.PlayDialogCloseS();
	}
}
