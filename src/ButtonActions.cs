/*
 * Opens the store page for rating and shares the store link through the Android share sheet. The
 * share sheet is built from Java intent calls made through Unity's Java bridge.
 */
using UnityEngine;
using System.Collections;

public class ButtonActions : MonoBehaviour
{
	/// <summary>
	/// The subject and body text go into the share intent's extras. The body is the same store page
	/// that the rate button opens.
	/// </summary>
	private string subject = "Alfabetik Karagöz";
	private string body_android = "https://play.google.com/store/apps/details?id=ef.alfabetik";

	public void RateButtonClick()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + "ef.alfabetik");
	}

	public void ShareButtonClick()
	{
		StartCoroutine (ShareAndroidText ());
	}

	private IEnumerator ShareAndroidText()
	{
		// Waits for the end of the frame, so the share sheet starts only after the current frame
		// has finished rendering.
		yield return new WaitForEndOfFrame();

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body_android);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		// Wraps the send intent in a chooser so the user picks the target app. The current Unity
		// activity then launches the chooser.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call("startActivity", jChooser);
	}
}
