/*
 * Routes the first touch to the letter under it and handles a touch released over empty space. On
 * iPhone and Android, checkTouch finds the collider at the touch point, and the Began, Moved and
 * Ended phases go to that LetterObject's TouchBegan, TouchMoved and TouchEnded. An Ended touch
 * with no letter under it, unless _gameManager is waiting, either clears the hinted letters or
 * finishes the player's selection, then clears SuggestManager's found flag. Every frame with a
 * touch restarts both SuggestManager's idle timer and the local one that picks which ReklamScript
 * call runs.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public WordManagerScript _wordManager;
    public GameAndIndicatorManager _gameManager;
    /// <summary>
    /// Read once when the component is created; the platform branch in Update depends on it.
    /// </summary>
    RuntimePlatform platform = Application.platform;
    /// <summary>
    /// Updated only by device touches; the editor mouse path leaves it at its Start value.
    /// </summary>
    private System.DateTime lastTouchTime;

    void Start()
    {
        // Replaces any inspector-assigned value with the component on the object tagged
        // WordManager.
        _wordManager = (WordManagerScript)GameObject.FindWithTag("WordManager").GetComponent(typeof(WordManagerScript));
        lastTouchTime = System.DateTime.Now;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first touch is read; other fingers are ignored.
        if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Collider2D col = checkTouch(Input.GetTouch(0).position, "BEGAN");
                    if (col != null && col.transform.gameObject.GetComponent<LetterObject>() != null)
                    {
                        col.transform.gameObject.GetComponent<LetterObject>().TouchBegan();
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Collider2D col = checkTouch(Input.GetTouch(0).position, "MOVED");
                    if (col != null && col.transform.gameObject.GetComponent<LetterObject>() != null)
                    {
                        col.transform.gameObject.GetComponent<LetterObject>().TouchMoved();
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    Collider2D col = checkTouch(Input.GetTouch(0).position, "ENDED");
                    if (col != null && col.transform.gameObject.GetComponent<LetterObject>() != null)
                    {
                        col.transform.gameObject.GetComponent<LetterObject>().TouchEnded();
                    }
                    else {
                        // if anning or levelled up then ignore
                        if (!_gameManager._isWaitingForSomething) {

                            // if was suggest, crush all letters
                            if (SuggestManager.WasFound())
                            {
                                // A hint was on show, so clearing the list drops the hinted
                                // selection rather than passing it on.
                                _wordManager.ClearLetterList();
                            }
                            else {
                                // main methods about evaluating swipe/click
                                if (_wordManager._letterAddMode == WordManagerScript.ADDMODE.SWIPE)
                                {
                                    // In SWIPE mode the selection goes to
                                    // CrushOrDeselectAllLetters; any other mode only clears the
                                    // list.
                                    _wordManager.CrushOrDeselectAllLetters();
                                }
                                else {
                                    _wordManager.ClearLetterList();
                                }
                            }
                            // Runs in all three cases, so SuggestManager can search again after
                            // the next 15 idle seconds.
                            SuggestManager.SetFound(false);
                        }
                    }
                }
                // Runs for any phase, including Stationary, so a held finger keeps postponing the
                // hint.
                SuggestManager.SetLastTouchTime(System.DateTime.Now);
                lastTouchTime = System.DateTime.Now;
            }

        }
        else if (platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // In the editor the hit is not used; a click only restarts the hint timer.
                checkTouch(Input.mousePosition, "MOUSE");
                SuggestManager.SetLastTouchTime(System.DateTime.Now);
            }
        }



        // ads banner
        if (lastTouchTime.AddSeconds(5) < System.DateTime.Now)
        {
            // Five seconds after the last device touch this call runs on every frame; any newer
            // touch switches to BannerGizle.
            ReklamScript.BannerGosterBottom();
        }
        else
        {
            ReklamScript.BannerGizle();// bottom
        }


    }

    Collider2D checkTouch(Vector2 pos, string type)
    {
        Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
        Vector2 touchPos = new Vector2(wp.x, wp.y);

        // OverlapPoint returns one collider at the point, or null when none is there.
        Collider2D hit = Physics2D.OverlapPoint(touchPos);
        // Unity's bool conversion is false for a null or destroyed collider.
        if (hit)
        {
            try
            {
            }
            catch (System.Exception)
            {
                return null;
            }
            return hit;
        }
        return null;
    }



}
