/*
 * Spawns the _starbust_3 prefab at a given point under a given parent.
 */
using UnityEngine;

public class EffectCreator : MonoBehaviour {

    public GameObject _starbust_3;
    public GameObject _second_01;

    public void CreateStarBust3(Vector3 spawnLocation, Transform parent)
    {
        // Depth is forced to -6 whatever z the caller passed.
        spawnLocation.z = -6;
        GameObject clone = Instantiate(_starbust_3, spawnLocation, Quaternion.identity);
        clone.transform.parent = parent;
    }
}
