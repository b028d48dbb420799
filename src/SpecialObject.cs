/*
 * A special board piece that shares the letter matrix with letters. Each frame it slides toward
 * its tile and, once settled, checks whether it is in the bottom row or has no active tile below
 * it or diagonally below. In that case it crushes itself, shows a star effect, destroys itself and
 * adds 100 score. While _moveToScore is set, MoveToDestination does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialObject : BaseBoardObject
{
    public int _x;
    public int _y;
    public int _speed = 150;

    public bool _isLocked;

    public GameObject _scoreBar;
    
    private bool _moveToScore;
    
    private WordManagerScript _wordManager;
    private Animator _anim;

    void Start()
    {
        // This type makes LetterObject's blasters skip this piece.
        _objectType = OBJECT_TYPE.SPECIAL;
        _scoreBar = GameObject.FindGameObjectWithTag("TargetScore");
        _anim = GetComponent<Animator>();
        _wordManager = ((WordManagerScript)GameObject.FindWithTag("WordManager").GetComponent(typeof(WordManagerScript)));
    }

    void Update()
    {
        MoveToDestination();
        CheckAtBottom();
    }

    public void SetCoordinates(int x, int y)
    {
        _x = x;
        _y = y;

        BoardManagerScript._letterMatrix[_x, _y] = this;
    }

    public void Crush()
    {
        ((EffectCreator)GameObject.FindGameObjectWithTag("EffectCreator").GetComponent(typeof(EffectCreator))).CreateStarBust3(transform.position, transform.parent);

        // Destroy takes effect at the end of the frame, so the score call below still runs.
        Destroy(gameObject);
        
        _wordManager.AddScore(100, true);
    }

    private void MoveToScoreBar()
    {
        if (!_moveToScore)
            return;

        Vector3 destPos = _scoreBar.transform.position;
        destPos.z = -10;

        if (destPos == transform.position)
        {
            Crush();
        }

        _anim.SetTrigger("moveToScore");

        transform.position = Vector3.MoveTowards(transform.position, destPos, _speed * Time.deltaTime);
    }

    private void MoveToDestination()
    {
        if (_moveToScore)
            return;

        // Same target rule as letters: the tile's localPosition at z = -5.
        Vector3 destPos = BoardManagerScript._tileMatrix[_x, _y].transform.localPosition;
        destPos.z = -5;

        if (destPos == transform.position)
        {
            _isMoving = false;
            return;
        }

        _isMoving = true;

        transform.position = Vector3.MoveTowards(transform.position, destPos, _speed * Time.deltaTime);
    }

    private void CheckAtBottom()
    {
        // Waits until the piece has settled on its tile before testing what lies below it.
        if (_isMoving)
            return;

        if (_y != 0)
        {
            // Edge columns 0 and 6 have only one diagonal neighbour below, so just two cells are
            // checked.
            if (_x == 0)
            {
                if (BoardManagerScript._tileMatrix[_x, _y - 1]._isActive == false && BoardManagerScript._tileMatrix[_x + 1, _y - 1]._isActive == false)
                {
                    Crush();
                    return;
                }
            }
            else if (_x == 6)
            {
                if (BoardManagerScript._tileMatrix[_x, _y - 1]._isActive == false && BoardManagerScript._tileMatrix[_x - 1, _y - 1]._isActive == false)
                {
                    Crush();
                    return;
                }
            }
            else
            {
                // A piece in a middle column stops when the cell below and both diagonals below
                // are inactive.
                if (BoardManagerScript._tileMatrix[_x, _y - 1]._isActive == false && BoardManagerScript._tileMatrix[_x - 1, _y - 1]._isActive == false && BoardManagerScript._tileMatrix[_x + 1, _y - 1]._isActive == false)
                {
                    Crush();
                    return;
                }
            }
        }
        else           // Reached the bottom row
        {
            Crush();
        }
    }

    /// <summary>
    /// Invoke calls SetUnlocked by its string name after 5 seconds.
    /// </summary>
    public void SetLocked()
    {
        _isLocked = true;
        Invoke("SetUnlocked", 5f);
    }
    public void SetUnlocked()
    {
        _isLocked = false;
    }
}
