/*
 * Shows the top banner once no touch has come for five seconds, and hides it while the screen is
 * being touched.
 */
using UnityEngine;

public class GirisTouchController : MonoBehaviour
{
	System.DateTime lastTouchTime;
	RuntimePlatform platform = Application.platform;

	void Start () 
	{
		lastTouchTime = System.DateTime.Now;
	}

	void Update()
	{
		// Touches are counted only on iPhone and Android, so on other platforms the banner shows
		// five seconds after Start.
		if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				lastTouchTime = System.DateTime.Now;
			}
		}

		if (lastTouchTime.AddSeconds (5) < System.DateTime.Now) {
			ReklamScript.BannerGosterTop ();
		} else {
			ReklamScript.BannerGizle ();
		}
	}
}
