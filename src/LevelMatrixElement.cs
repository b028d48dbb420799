/*
 * Plain data for one level cell: five flags and a preset letter, set by the constructor in
 * parameter order.
 */
using UnityEngine;

public class LevelMatrixElement
{
    public bool _active;
    public bool _ex_point;
    public bool _locked;
    public bool _bubble;
    public bool _special_obj;
    public string _letter;
    
    public LevelMatrixElement(bool active, bool ex_point, bool locked, bool bubble, bool special_obj, string letter)
    {
        _active = active;
        _ex_point = ex_point;
        _locked = locked;
        _bubble = bubble;
        _special_obj = special_obj;
        _letter = letter;
    }
}
