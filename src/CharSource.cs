/*
 * Maps a letter or digit string to its sprite in one of four colours. Each colour has one list of
 * named CharImage entries for letters and another for numbers, filled in the inspector. A lookup
 * picks the list for the colour, with GRAY also covering any other value, and returns the first
 * entry whose _name equals the string, or null if there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharSource : MonoBehaviour
{
    public List<CharImage> _GRAY_CHARS;
    public List<CharImage> _GREEN_CHARS;
    public List<CharImage> _ORANGE_CHARS;
    public List<CharImage> _PINK_CHARS;

    public List<CharImage> _GRAY_NUMS;
    public List<CharImage> _GREEN_NUMS;
    public List<CharImage> _ORANGE_NUMS;
    public List<CharImage> _PINK_NUMS;

    public enum CHAR_COLOR
    {
        GRAY, GREEN, ORANGE, PINK
    };

    /// <summary>
    /// The string comparison is ordinal and case-sensitive, so "a" does not match an entry named
    /// "A".
    /// </summary>
    public Sprite GetCharSprite(string CharStr, CHAR_COLOR color)
    {
        if (color == CHAR_COLOR.GREEN)
        {
            var charImage = _GREEN_CHARS.Find(ch => ch._name == CharStr);
            if (charImage != null)
                return charImage._image;
        }
        else if (color == CHAR_COLOR.ORANGE)
        {
            var charImage = _ORANGE_CHARS.Find(ch => ch._name == CharStr);
            if (charImage != null)
                return charImage._image;
        }
        else if (color == CHAR_COLOR.PINK)
        {
            var charImage = _PINK_CHARS.Find(ch => ch._name == CharStr);
            if (charImage != null)
                return charImage._image;
        }
        else
        {
            var charImage = _GRAY_CHARS.Find(ch => ch._name == CharStr);
            if (charImage != null)
                return charImage._image;
        }
        return null;
    }

    /// <summary>
    /// Same lookup over the number lists; for example, "7" with GREEN searches only _GREEN_NUMS.
    /// </summary>
    public Sprite GetNumSprite(string NumStr, CHAR_COLOR color)
    {
        if (color == CHAR_COLOR.GREEN)
        {
            var charImage = _GREEN_NUMS.Find(ch => ch._name == NumStr);
            if (charImage != null)
                return charImage._image;
        }
        else if (color == CHAR_COLOR.ORANGE)
        {
            var charImage = _ORANGE_NUMS.Find(ch => ch._name == NumStr);
            if (charImage != null)
                return charImage._image;
        }
        else if (color == CHAR_COLOR.PINK)
        {
            var charImage = _PINK_NUMS.Find(ch => ch._name == NumStr);
            if (charImage != null)
                return charImage._image;
        }
        else
        {
            var charImage = _GRAY_NUMS.Find(ch => ch._name == NumStr);
            if (charImage != null)
                return charImage._image;
        }
        return null;
    }
}

/// <summary>
/// Serializable so Unity can show and store lists of these name and sprite pairs in the inspector.
/// </summary>
[System.Serializable]
public class CharImage
{
    public CharImage(string name, Sprite image)
    {
        _name = name;
        _image = image;
    }
    public string _name;
    public Sprite _image;
}
