/*
 * Handles the play button: loads scene 1 when a saved flag says the story has been passed, and
 * scene 3 otherwise.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PlayButtonAction : MonoBehaviour 
{
	bool showText = false;
	string text=string.Empty;

	public void PlayButtonClick()
	{
		if (!DialogManagerScript.IsDialogOpenable ()) {
			return;
		} 

		AudioController.PlayButtonPositiveS ();

		if(IsStoryPassed()){
			GameObject.FindGameObjectWithTag ("SceneLoader").GetComponent<SceneLoader> ().LoadScene (1);
		}
		else{
			GameObject.FindGameObjectWithTag ("SceneLoader").GetComponent<SceneLoader> ().LoadScene (3);
		}
	}

	bool IsStoryPassed(){
		try{
			// The flag is a binary-serialized StoryAnimationManager.Data in _story.dat under the
			// persistent data path. A missing file means the story has not been passed.
			if(File.Exists(Application.persistentDataPath + "/_story.dat")){
				BinaryFormatter bf = new BinaryFormatter ();
				using FileStream file = File.Open (Application.persistentDataPath + "/_story.dat", FileMode.Open);
				StoryAnimationManager.Data data = (StoryAnimationManager.Data)bf.Deserialize (file);
				file.Close ();
				return data.isStoryPassed;
			}else
				return false;
		}catch (System.Exception e){
			text = e.Message;
			showText = true;
			return false;
		}
	}

	void OnGUI()
	{
		if (showText) {
			GUI.Label (new Rect(0f, 0f, Screen.width, Screen.height), text);
		}
	}
}
