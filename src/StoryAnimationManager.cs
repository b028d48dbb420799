using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Plays the story once: when it ends or is skipped, it is saved as passed in _story.dat and the
/// map opens.
/// </summary>
public class StoryAnimationManager : MonoBehaviour
{
	[Serializable]
	public class Data
	{
		public bool isStoryPassed;
	}

	bool _ended = false;

	void Start()
	{
		// The story runs this long unless the animation's last event or Skip ends it sooner.
		Invoke("StoryEnded", 10f);
	}

	public void Skip()
	{
		StoryEnded();
	}

	/// <summary>
	/// Saves the story as passed, as PlayButtonAction reads it, and loads the map; only once.
	/// </summary>
	public void StoryEnded()
	{
		if (_ended)
			return;
		_ended = true;

		BinaryFormatter bf = new BinaryFormatter();
		using FileStream file = File.Create(Application.persistentDataPath + "/_story.dat");
		Data data = new Data();
		data.isStoryPassed = true;
		bf.Serialize(file, data);
		file.Close();

		GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().LoadScene(1);
	}
}
