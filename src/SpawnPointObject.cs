/*
 * Sits above one board column (_x) and creates new pieces there. A spawned letter gets a random
 * letter from the Language component on the CharSource object; a special gets none. Each piece is
 * then assigned a destination row, after which it moves itself down.
 */
using UnityEngine;

public class SpawnPointObject : MonoBehaviour {
    public LetterObject _letterPrefab;
    public SpecialObject _specialPrefab;
    public int _x;
    private Language _language;
    
    void Start ()
    {
        _language = ((Language)GameObject.FindGameObjectWithTag("CharSource").GetComponent(typeof(Language)));
        Scale();
    }

    void Update()
    {

    }

    void Scale()
    {
        float height = Camera.main.orthographicSize * 2.0f;
        float width = height * Screen.width / Screen.height;

        // Scales the sprite so that its width is one seventh of the camera's visible width, one
        // board column.
        float scale = width / 7 / ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).bounds.size.x;
        this.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
    }

    public void SpawnALetter(int destY)
    {
        // Spawn a new letter

        Vector3 pos = transform.localPosition;
        pos.z = -5;

        LetterObject letter = Instantiate(_letterPrefab, pos, Quaternion.identity);
        letter.SetLetter(_language.GetRandomLetter(), CharSource.CHAR_COLOR.GRAY);
        // Setting the coordinates only registers the target cell; the letter's own Update slides
        // it down.
        letter.SetCoordinates(_x, destY);

        letter.transform.parent = this.transform.parent;
    }

    public void SpawnASpecial(int destY)
    {
        // Spawn a new special

        Vector3 pos = transform.localPosition;
        pos.z = -5;

        SpecialObject special = Instantiate(_specialPrefab, pos, Quaternion.identity);
        special.SetCoordinates(_x, destY);

        special.transform.parent = this.transform.parent;
    }
}
