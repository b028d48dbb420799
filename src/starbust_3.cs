/*
 * Destroys its own game object 1.25 seconds after it starts.
 */
using UnityEngine;

public class starbust_3 : MonoBehaviour {

	void Start () {
        Invoke("Destroy", 1.25f);
	}

    private void Destroy()
    {
        Destroy(this.gameObject);
    }
	
}
