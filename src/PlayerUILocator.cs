using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's marker on the map: it unlocks the passed level markers, stands on the player's
/// level and starts the level whose marker is pressed.
/// </summary>
public class PlayerUILocator : MonoBehaviour
{
	void Start()
	{
		UnlockPassedLevel(Player.instance._currLevel);
	}

	/// <summary>
	/// Markers Level_1..levelNo can be pressed, the others are locked; this marker moves onto the
	/// last unlocked one.
	/// </summary>
	public void UnlockPassedLevel(int levelNo)
	{
		Transform world = GameObject.FindGameObjectWithTag("LevelWorld").transform;
		Transform marker;
		for (int i = 1; (marker = world.FindChild("Level_" + i)) != null; i++)
		{
			bool passed = i <= levelNo;
			marker.GetComponent<Button>().interactable = passed;
			if (passed)
				transform.position = marker.position;
		}
	}

	/// <summary>
	/// A level marker's button. Only an unlocked level opens, and it costs a life; completing the
	/// level gives the life back.
	/// </summary>
	public void PlayLevel(int levelNo)
	{
		if (!DialogManagerScript.IsDialogOpenable() || levelNo > Player.instance._currLevel || !Player.instance.DecreaseHealth())
			return;

		AudioController.PlayButtonPositiveS();
		Player.instance._playingLevelNo = levelNo;
		GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().LoadScene(2);
	}
}
