using UnityEngine;

/// <summary>
/// What the board matrix holds: a letter or a special object, and whether it is still falling.
/// </summary>
public class BaseBoardObject : MonoBehaviour
{
	public enum OBJECT_TYPE { LETTER, SPECIAL }

	public OBJECT_TYPE _objectType;
	public bool _isMoving;
}
