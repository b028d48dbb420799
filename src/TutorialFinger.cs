/*
 * Moves this object through _targetList at 100 units per second, keeping its own z. On reaching a
 * tile exactly, it calls TouchMoved on the letter at that tile and drops the tile, so the next
 * target follows.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialFinger : MonoBehaviour {

    //target list
    public List<TileObject> _targetList;

    // Use this for initialization
    void Start () {
	}
	
    private void Update()
    {
        if (_targetList == null || _targetList.Count==0)
        {
            return;
        }
        float movementSpeed = 100 * Time.deltaTime;

        // if close to spot, then touchmove
        if (transform.position.x == _targetList[0].transform.position.x)
        {
            // The exact comparison works because MoveTowards lands on the target once it is within
            // one frame's step.
            if (transform.position.y == _targetList[0].transform.position.y)
            {
                ((LetterObject)BoardManagerScript._letterMatrix[_targetList[0]._x, _targetList[0]._y]).TouchMoved();
                _targetList.RemoveAt(0);
                return;
            }
        }

        // animate to target
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(_targetList[0].transform.position.x, _targetList[0].transform.position.y, transform.position.z), movementSpeed);

    }
}
