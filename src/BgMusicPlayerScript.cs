using UnityEngine;

public class BgMusicPlayerScript : MonoBehaviour {

	Preferences prefs;
	// Use this for initialization
	void Start () {
		prefs = (Preferences) GameObject.FindWithTag ("Preferences").GetComponent (typeof(Preferences));
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame, so a change to isMusicOn takes effect without an event. Playback
		// restarts whenever it stops while music is on.
		AudioSource sound = GetComponent<AudioSource>();
		if(prefs.isMusicOn) {
			if(!sound.isPlaying) {
				sound.Play();
			}
		} else {
			if(sound.isPlaying) {
				sound.Stop();
			}
		}
	}
}
