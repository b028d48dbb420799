/*
 * Hints at a three-letter word on the board after 15 seconds without a touch. Update scans every
 * letter cell of the 7-by-9 BoardManagerScript._letterMatrix. From each start letter,
 * CheckAndAddLetter grows a path in letterList through neighbouring letters not yet used, with
 * each Check* method appending one neighbour, and asks wordManager whether the three-letter string
 * is a word. The first match stays in letterList and is marked with SelectForSuggest. The static
 * found flag then blocks further searches until SetFound(false) is called, and SetLastTouchTime
 * restarts the 15-second wait; both are driven from outside the class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class SuggestManager : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and set from outside through SetLastTouchTime; the idle wait is
    /// measured from this moment.
    /// </summary>
    private static DateTime lastTouchTime;
    /// <summary>
    /// Stays true after a hint is shown so Update does not search again; only SetFound resets it.
    /// </summary>
    private static bool found = false;
    public WordManagerScript wordManager;
    /// <summary>
    /// Static switch that makes Update do nothing while true.
    /// </summary>
    public static bool pause = false;
    
    void Start()
    {
        lastTouchTime = System.DateTime.Now;
    }

    /// <summary>
    /// Current candidate path in board order; the word string is read from it front to back, and
    /// after a successful search it holds exactly the three hinted letters.
    /// </summary>
    private List<LetterObject> letterList = new List<LetterObject>();

    void Update()
    {
        if (pause) {
            return;
        }


        // Fires on every frame once 15 seconds have passed since the last touch, e.g. a touch at t
        // = 0 s means every frame after t = 15 s searches until the timer is reset.
        if (System.DateTime.Now > lastTouchTime.AddSeconds(15))
        {
            // if any suggest found previously, wait for clearing board
            if (found) {
                return;
            }
            // i walks the 7 columns and j the 9 rows, matching the bounds the Check* methods test
            // (x up to 6, y up to 8).
            for (int i = 0; i < 7; i++)
            {
                letterList.Clear();
                for (int j = 0; j < 9; j++)
                {
                    BaseBoardObject obj = BoardManagerScript._letterMatrix[i, j];
                    // Empty cells and non-letter objects cannot start a word.
                    if (obj == null || obj._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
                    {
                        continue;
                    }
                    LetterObject startLetter = (LetterObject)obj;
                    letterList.Add(startLetter);

                    // The start letter is the first path element; CheckAndAddLetter must add two
                    // more for a match.
                    found = this.CheckAndAddLetter(startLetter);
                    if (found)
                    {
                        break;
                    }
                    // Dropping the failed start keeps the list empty between attempts, so if
                    // nothing matches it ends empty.
                    letterList.Clear();
                }
                if (found)
                {
                    break;
                }
            }


            // Runs every frame after the wait even when nothing was found; then letterList is
            // empty and no letter gets marked.
            wordManager.ClearLetterList();
            for (int i = 0; i < letterList.Count; i++)
            {
                // Passes 0.5, 1.5 and 2.5 to the first, second and third path letter.
                letterList[i].SelectForSuggest(i + 0.5f);
            }
        }
    }

    /// <summary>
    /// Depth-first search that returns true when letterList holds three letters forming a word.
    /// Update calls it with one letter in the list; each Check* call appends a neighbour, so at two
    /// letters it recurses from the newly added letter and at three it tests the word. Directions
    /// are tried in a fixed order: right, right-up, up, left-up, left, left-down, down, right-down,
    /// and the first match wins. Before returning false every appended letter has been removed
    /// again, so the list is back to its length on entry.
    /// </summary>
    private bool CheckAndAddLetter(LetterObject letter)
    {
        //check all direction, recursive call method
        if (this.CheckRight(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                // The string follows path order, e.g. C then A then T gives "CAT"; starting from T
                // gives "TAC" instead, so each reading direction is found from its own start
                // letter.
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                // Drop the third letter so the next direction can try a different one.
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                // Two letters so far: extend from the letter just added.
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                // Deeper search failed; backtrack by removing the second letter.
                letterList.RemoveAt(letterList.Count - 1);
            }
            
        }

        if (this.CheckRightUp(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }

        if (this.CheckUp(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }

        if (this.CheckLeftUp(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }

        if (this.CheckLeft(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }

        if (this.CheckLeftDown(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }

        if (this.CheckDown(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }

        if (this.CheckRightDown(letter))
        {
            // check and add non-full letterlist, else remove
            if (letterList.Count == 3)
            {
                if (wordManager.IsContainsWord(GetStringFromList(letterList)))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
            else
            {
                if (this.CheckAndAddLetter(letterList[letterList.Count - 1]))
                {
                    return true;
                }
                letterList.RemoveAt(letterList.Count - 1);
            }
        }
        return false;
    }

    /// <summary>
    /// Each Check* method appends the neighbour in one direction and returns true only if it is on
    /// the board, holds a LETTER object and is not already on the path; otherwise the list is left
    /// unchanged. Right is x + 1, so column 6, the last one, has no right neighbour.
    /// </summary>
    private bool CheckRight(LetterObject letter)
    {
        if (letter._x >= 6)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x + 1, letter._y] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x + 1, letter._y]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        // Letters already on the path are skipped so no tile is used twice, e.g. going right and
        // then left would land back on the start.
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x + 1, letter._y]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x + 1, letter._y]);
        return true;
    }

    /// <summary>
    /// Right-up is x + 1, y + 1, so it needs x below 6 and y below 8.
    /// </summary>
    private bool CheckRightUp(LetterObject letter)
    {
        if (letter._x >= 6)
        {
            return false;
        }

        if (letter._y >= 8)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x + 1, letter._y + 1] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x + 1, letter._y + 1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x + 1, letter._y + 1]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x + 1, letter._y + 1]);
        return true;
    }

    /// <summary>
    /// Up is y + 1; row 8 is the top and has nothing above it.
    /// </summary>
    private bool CheckUp(LetterObject letter)
    {
        if (letter._y >= 8)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x, letter._y + 1] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x, letter._y + 1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x, letter._y + 1]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x, letter._y + 1]);
        return true;
    }

    /// <summary>
    /// Left-up is x - 1, y + 1; column 0 has no left neighbour.
    /// </summary>
    private bool CheckLeftUp(LetterObject letter)
    {
        if (letter._x == 0)
        {
            return false;
        }

        if (letter._y >= 8)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x - 1, letter._y + 1] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x - 1, letter._y + 1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x - 1, letter._y + 1]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x - 1, letter._y + 1]);
        return true;
    }

    private bool CheckLeft(LetterObject letter)
    {
        if (letter._x == 0)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x - 1, letter._y] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x - 1, letter._y]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x - 1, letter._y]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x - 1, letter._y]);
        return true;
    }

    /// <summary>
    /// Left-down is x - 1, y - 1; row 0 is the bottom.
    /// </summary>
    private bool CheckLeftDown(LetterObject letter)
    {
        if (letter._x == 0)
        {
            return false;
        }
        if (letter._y == 0)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x - 1, letter._y - 1] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x - 1, letter._y - 1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x - 1, letter._y - 1]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x - 1, letter._y - 1]);
        return true;
    }

    private bool CheckDown(LetterObject letter)
    {
        if (letter._y == 0)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x, letter._y - 1] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x, letter._y - 1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x, letter._y - 1]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x, letter._y - 1]);
        return true;
    }

    /// <summary>
    /// Right-down is x + 1, y - 1.
    /// </summary>
    private bool CheckRightDown(LetterObject letter)
    {
        if (letter._x >= 6)
        {
            return false;
        }
        if (letter._y == 0)
        {
            return false;
        }

        if (BoardManagerScript._letterMatrix[letter._x + 1, letter._y - 1] == null)
        {
            return false;
        }
        if (BoardManagerScript._letterMatrix[letter._x + 1, letter._y - 1]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
        {
            return false;
        }
        if (ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[letter._x + 1, letter._y - 1]))
        {
            return false;
        }

        letterList.Add((LetterObject)BoardManagerScript._letterMatrix[letter._x + 1, letter._y - 1]);
        return true;
    }

    /// <summary>
    /// Joins each letter's _letter in list order without changing the list.
    /// </summary>
    private string GetStringFromList(List<LetterObject> list)
    {
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            str.Append(list[i]._letter);
        }
        return str.ToString();
    }

    /// <summary>
    /// Called on each touch; restarts the 15-second wait.
    /// </summary>
    public static void SetLastTouchTime(System.DateTime time)
    {
        lastTouchTime = time;
    }
    public static bool WasFound() {
        return found;
    }
    /// <summary>
    /// Passing false lets the next search run once the wait has passed.
    /// </summary>
    public static void SetFound(bool val)
    {
        found = val;
    }

    /// <summary>
    /// Membership test by IndexOf over the current path, which holds at most three entries during a
    /// search.
    /// </summary>
    public bool ContainsLetterList(LetterObject letter)
    {
        int idx = letterList.IndexOf(letter);
        if (idx == -1)
        {
            return false;
        }
        return true;
    }
}
