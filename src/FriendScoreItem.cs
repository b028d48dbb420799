/*
 * A map marker for a friend's level, holding a picture Image and a score string.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScoreItem : MonoBehaviour 
{
	public Image _img;

	public string _score;
}
