using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One board cell. Each frame an empty active tile asks an upper neighbour to pass an object down,
/// and a tile with pending requests hands its object to the first requester.
/// </summary>
public class TileObject : MonoBehaviour
{
    public int _x;
    public int _y;
    /// <summary>
    /// Inactive tiles never request or send objects.
    /// </summary>
    public bool _isActive;//if false, there is no tile and no letter

    //letter-bubble-special
    public LetterObject _letterPrefab;
    public BubbleObject _bubblePrefab;
    public SpecialObject _SpecialPrefab;

    //is exist in a wishlist
    private bool _isAlreadyInAWishList;
    /// <summary>
    /// Tiles waiting for this tile's object, served first-come first-served.
    /// </summary>
    private List<TileObject> _wishList = new List<TileObject>();

    // Use this for initialization
    void Start()
    {
        Scale();
        SetBGSprite();
    }

    // Update is called once per frame
    void Update()
    {
        // The request runs before serving, so a tile that just requested can be served in the same
        // frame.
        CheckLetterMatrix();
        CheckWishList();
    }

    public void SetCoordinates(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public void SetActiveStatus(bool isActive)
    {
        _isActive = isActive;
        GetComponent<SpriteRenderer>().enabled = _isActive;
    }

    //it fits from device to tile width
    void Scale()
    {
        float height = Camera.main.orthographicSize * 2;
        float width = height * Screen.width / Screen.height;
        // Scales the sprite so that seven tiles fill the visible world width.
        float ratio = width / 7/ (((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).bounds.size.x);

        GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, 1);
    }

    void SetBGSprite()
    {
        if (_isActive)
        {
            //isActive Black BG
        }
        else
        {
            //!isActive out of Board
        }
    }

    public void CheckLetterMatrix()
    {
        if (!_isActive)
        {
            return;
        }

        // check is already ontain an object
        if (BoardManagerScript._letterMatrix[_x, _y] != null)
        {
            return;
        }

        // if already in a wish list, wait
        if (_isAlreadyInAWishList)
        {
            return;
        }

        // send letter from spawn
        if (_y == 8)
        {
            SpawnPointObject upperTile = BoardManagerScript._spawnPointList[_x];
            upperTile.SpawnALetter(_y);
            return;
        }

        // caluculate the upper tile
        TileObject tile = BoardManagerScript._tileMatrix[_x, _y + 1];

        // if upper has special
        // bottom has priority
        if (tile != null && BoardManagerScript._letterMatrix[tile._x, tile._y] != null)
        {
            if (BoardManagerScript._letterMatrix[tile._x, tile._y]._objectType == BaseBoardObject.OBJECT_TYPE.SPECIAL)
            {
                if (!((SpecialObject)BoardManagerScript._letterMatrix[tile._x,tile._y])._isLocked)
                {
                    tile.AddToWishlist(this);
                    return;
                }
            }
        }

        // if left upper has special
        // bottom has priority
        if (_x != 0)
        {
            TileObject leftUpperTile = BoardManagerScript._tileMatrix[_x - 1, _y + 1];
            if (leftUpperTile != null && BoardManagerScript._letterMatrix[leftUpperTile._x, leftUpperTile._y] != null)
            {
                if (BoardManagerScript._letterMatrix[leftUpperTile._x, leftUpperTile._y]._objectType == BaseBoardObject.OBJECT_TYPE.SPECIAL)
                {
                    if (!((SpecialObject)BoardManagerScript._letterMatrix[leftUpperTile._x, leftUpperTile._y])._isLocked)
                    {
                        leftUpperTile.AddToWishlist(this);
                        return;
                    }
                }
            }
        }

        // if right upper has special
        // bottom has priority
        if (_x != 6)
        {
            TileObject rightUpperTile = BoardManagerScript._tileMatrix[_x + 1, _y + 1];
            if (rightUpperTile != null && BoardManagerScript._letterMatrix[rightUpperTile._x, rightUpperTile._y] != null)
            {
                if (BoardManagerScript._letterMatrix[rightUpperTile._x, rightUpperTile._y]._objectType == BaseBoardObject.OBJECT_TYPE.SPECIAL)
                {
                    if (!((SpecialObject)BoardManagerScript._letterMatrix[rightUpperTile._x, rightUpperTile._y])._isLocked)
                    {
                        rightUpperTile.AddToWishlist(this);
                        return;
                    }
                }
            }
        }


        //check if upper tile can send a letter 
        if (tile != null && tile.CanSendLetter())
        {
            tile.AddToWishlist(this);
            return;
        }

        //check if upperright tile can send a letter 
        if (_x != 6)
        {
            TileObject rightUpperTile = BoardManagerScript._tileMatrix[_x + 1, _y + 1];
            if (rightUpperTile != null && rightUpperTile.CanSendLetter())
            {
                rightUpperTile.AddToWishlist(this);
                return;
            }
        }

        // check if upperLeft tile can send a letter 
        if (_x != 0)
        {
            TileObject leftUpperTile = BoardManagerScript._tileMatrix[_x - 1, _y + 1];
            if (leftUpperTile != null && leftUpperTile.CanSendLetter())
            {
                leftUpperTile.AddToWishlist(this);
                return;
            }
        }

        //if upper space is empty, let the bottom collect from the upper
        if (tile != null && !tile._isActive)
        {
            tile.CreateAndSendLetter(_x, _y);
            return;
        }
    }

    /// <summary>
    /// Serves one request per frame, and only once the object here has stopped moving, so a falling
    /// object is not redirected mid-move.
    /// </summary>
    void CheckWishList()
    {
        //if wish list does not empty
        if (_wishList.Count == 0)
        {
            return;
        }

        //check if there is a thing there
        BaseBoardObject letterObject = BoardManagerScript._letterMatrix[_x, _y];
        if (letterObject == null)
        {
            return;
        }

        //if already moving, wait
        if (letterObject._isMoving)
        {
            return;
        }

        //if object is letter
        if (letterObject._objectType == BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            LetterObject letter = (LetterObject)letterObject;
            TileObject tempWishedTile = _wishList[0];
            // a locked letter stays, as CanSendLetter tells; the requester asks another tile
            if (letter._isLocked)
            {
                RemoveFromWishList(tempWishedTile);
                return;
            }
             // move this letter as tempWishedTile
            letter.SetCoordinates(tempWishedTile._x, tempWishedTile._y);

            // remove this letter from the board(matrix)
            BoardManagerScript._letterMatrix[_x, _y] = null;
            //if that spot is wished no more, remove it from the wishlist
            RemoveFromWishList(tempWishedTile);
            return;
        }

        //if object is special
        if (letterObject._objectType == BaseBoardObject.OBJECT_TYPE.SPECIAL)
        {
            SpecialObject special = (SpecialObject)letterObject;
            TileObject tempWishedTile = _wishList[0];
            // move this letter as tempWishedTile
            special.SetCoordinates(tempWishedTile._x, tempWishedTile._y);

            // remove this letter from the board(matrix)
            BoardManagerScript._letterMatrix[_x, _y] = null;
            //if that spot is wished no more, remove it from the wishlist
            RemoveFromWishList(tempWishedTile);
            return;
        }

    }


    /// <summary>
    /// Marks the requester as waiting so CheckLetterMatrix skips it until served.
    /// </summary>
    public void AddToWishlist(TileObject tile)
    {
        tile._isAlreadyInAWishList = true;
        _wishList.Add(tile);
    }

    public void RemoveFromWishList(TileObject tile)
    {
        tile._isAlreadyInAWishList = false;
        _wishList.Remove(tile);
    }

    /// <summary>
    /// True when this tile is active and holds nothing or an unlocked letter. An empty tile reports
    /// true too, so a tile below can queue on it before it has been refilled.
    /// </summary>
    public bool CanSendLetter()
    {
        //if there is no tile there, you cant send letter there
        if (!_isActive)
        {
            return false;
        }

        BaseBoardObject baseObj = BoardManagerScript._letterMatrix[_x, _y];

        //if there is nothing there, it can send
        if (baseObj == null)
        {
            return true;
        }

        //if the object is not letter? or it is locked
        if (baseObj._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (((LetterObject)baseObj)._isLocked)
        {
            return false;
        }

        return true;
    }

    public void CreateAndSendLetter(int x,int y)
    {
        Language language = (Language)GameObject.FindGameObjectWithTag("CharSource").GetComponent(typeof(Language));

        Vector3 newPos = this.transform.localPosition;
        // z is -5 so created objects are placed in front of the tile at z 0; bubbles use -9 to sit
        // in front of letters.
        newPos.z = -5;
        LetterObject letter = Instantiate(_letterPrefab, newPos, Quaternion.identity);

        letter.SetLetter(language.GetRandomLetter());
        letter.SetCoordinates(x,y);
        letter.transform.parent = this.transform.parent;

    }

    public void CreateAndSendSpecial(int x, int y)
    {


        Vector3 newPos = this.transform.localPosition;
        newPos.z = -5;
        SpecialObject special = Instantiate(_SpecialPrefab, newPos, Quaternion.identity);

        special.SetCoordinates(x, y);
        special.transform.parent = this.transform.parent;

    }

    public void CreateALockedLetterForOwn(string letterStr)
    {
        Language language = (Language)GameObject.FindGameObjectWithTag("CharSource").GetComponent(typeof(Language));

        Vector3 newPos = this.transform.localPosition;
        newPos.z = -5;
        LetterObject letter = Instantiate(_letterPrefab, newPos, Quaternion.identity);

        // An empty or null string means a random letter from the Language source.
        if (string.IsNullOrEmpty(letterStr))
        {
            letter.SetLetter(language.GetRandomLetter());
        }
        else
        {
            letter.SetLetter(language.GetLetter(letterStr));
        }
        letter._isLocked = true;
        letter.SetLockedView();
        letter.SetCoordinates(_x, _y);
        letter.transform.parent = this.transform.parent;
    }

    public void CreateALetterForOwn(string letterStr,bool isExPoint)
    {
        Language language = (Language)GameObject.FindGameObjectWithTag("CharSource").GetComponent(typeof(Language));

        Vector3 newPos = this.transform.localPosition;
        newPos.z = -5;
        LetterObject letter = Instantiate(_letterPrefab, newPos, Quaternion.identity);

        if (string.IsNullOrEmpty(letterStr))
        {
            letter.SetLetter(language.GetRandomLetter());
        }
        else
        {
            letter.SetLetter(language.GetLetter(letterStr));
        }
        letter._isExtraPoint = isExPoint;
        letter.SetUnselected();
        letter.SetCoordinates(_x, _y);
        letter.transform.parent = this.transform.parent;
        // Applied after the parent is set, so the letter is already in place when locked.
        letter.SetLockedTemporarily();
    }

    public void CreateABubbleForOwn()
    {
        Vector3 newPos = this.transform.localPosition;
        newPos.z = -9;
        BubbleObject bubble = Instantiate(_bubblePrefab, newPos, Quaternion.identity);
        bubble.SetCoordinates(_x, _y);
    }

    public void CreateASpecialObjectForOwn()
    {
        Vector3 newPos = this.transform.localPosition;
        newPos.z = -5;
        SpecialObject special = Instantiate(_SpecialPrefab, newPos, Quaternion.identity);
        special.SetLocked();
        special.SetCoordinates(_x, _y);
        special.transform.parent = this.transform.parent;

    }

}
