using UnityEngine;


public class TutorialKaragoz : MonoBehaviour {

    
    
    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Writes to the first TextMesh among this object's children.
    /// </summary>
    public void Say(string text)
    {
        this.GetComponentInChildren<TextMesh>().text = text;
    }

    public void SetFontSize(int size)
    {
        this.GetComponentInChildren<TextMesh>().fontSize = size;
    }
}
