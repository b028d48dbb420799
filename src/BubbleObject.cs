/*
 * Sizes a bubble sprite to one board column (visible width / 7) and, once given coordinates,
 * registers the bubble in BoardManagerScript._bubbleMatrix. Crush destroys the bubble and adds a
 * flat 20 points as a score-type hit, which relies on the WordManager found by tag in Start.
 */
using UnityEngine;

public class BubbleObject : MonoBehaviour {

	public int _x, _y;
    private WordManagerScript _wordManager;

	// Use this for initialization
	void Start () {
		Scale ();
		_wordManager=(WordManagerScript)GameObject.FindWithTag ("WordManager").GetComponent (typeof(WordManagerScript));
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Scale(){
		float height = Camera.main.orthographicSize * 2;
		float width = height * Screen.width / Screen.height;
		float scale = width / 7 / ((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).bounds.size.x;
		transform.localScale = new Vector3 (scale, scale, 1);
	}

	public void SetCoordinates(int x,int y){
		_x = x;
		_y = y;
		BoardManagerScript._bubbleMatrix[_x,_y] = this; 
	}

	public void Crush(){
		Destroy (this.gameObject);
        _wordManager.AddScore(20, true, 0);
    }

}
