/*
 * Runs the level-1 tutorial as a fixed sequence of steps that the player advances by tapping the
 * guide character. Start loads from _tutorials.dat whether the tutorial was already passed. Unless
 * the level is 1 and the tutorial is not yet passed, the object removes itself; otherwise it shows
 * step 0. Each later tap on the guide calls Step, which either shows a localized line or hands the
 * finger a path of board tiles. The step after the last one hides everything, records the tutorial
 * as passed, saves and destroys the object.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
    public TutorialFinger _finger;
    public TutorialKaragoz _karagoz;
    public GameObject _bubble;

    bool _isTutorialPassed;
    /// <summary>
    /// Starts at -1 because Step increments before switching, so the first call shows step 0.
    /// </summary>
    int _currStep = -1;
    
    // Use this for initialization
    void Start () {
        // Must run before the check below, which reads the loaded flag; the check also needs
        // Player.instance to exist and to hold the current level number.
        Load();
        // Finished tutorials and any level other than 1 drop the object without a step.
        if (_isTutorialPassed || (Player.instance._playingLevelNo != 1))
        {
            Destroy(gameObject);
            return;
        }
        Step();
    }

	// Update is called once per frame
    void Update()
    {
        // Input is read only on Android and iOS devices and in the Windows and macOS editors; on
        // any other platform Update does nothing and the tutorial stays at step 0.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch counts, and only in the frame it begins, so holding a
                // finger down does not skip steps.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (IsTouchKaragoz(Input.GetTouch(0).position))
                    {
                        Step();
                    }
                }
            }
        }
        else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // GetMouseButtonDown is true only in the frame of the press, which gives one step per
            // click.
            if (Input.GetMouseButtonDown(0) && IsTouchKaragoz(Input.mousePosition))
            {
                Step();
            }
        }
    }
    /// <summary>
    /// Returns true when the 2D collider under the point belongs to the guide.
    /// </summary>
    bool IsTouchKaragoz(Vector2 pos)
    {
        // The screen point becomes a world point and its z is dropped, because OverlapPoint tests
        // 2D colliders at an x, y position.
        var worldPoint = Camera.main.ScreenToWorldPoint(pos);
        var touchPos = new Vector2(worldPoint.x, worldPoint.y);
        // OverlapPoint returns a single collider, so another collider at the same point can hide
        // the guide from this test.
        var hit = Physics2D.OverlapPoint(touchPos);

        if (hit)
        {
            TutorialKaragoz karagozObj = null;
            try
            {
                karagozObj = hit.transform.gameObject.GetComponent<TutorialKaragoz>();
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
                return false;
            }
            
            // True when the hit object carries a TutorialKaragoz component; taps on any other
            // object do not advance the tutorial.
            return karagozObj != null;
        }
        return false;
    }
    /// <summary>
    /// Advances one step per call. Steps 8, 11 and 13 hide the speech bubble and give the finger a
    /// tile path, and the next tap on the guide brings back the bubble with the following line.
    /// </summary>
    public void Step()
    {
        _currStep++;
        switch (_currStep)
        { 
            // Step 0 also turns on the guide, the bubble and the finger. They stay visible until
            // step 14 hides the finger and the default case hides all three.
            case 0:
                _karagoz.gameObject.SetActive(true);
                _bubble.SetActive(true);
                _finger.gameObject.SetActive(true);
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_0"));
                break;
            case 1:
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_1"));
                break;
            case 2:
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_2"));
                break;
            case 3:
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_3"));
                break;
            case 4:
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_4"));
                break;
            case 5:
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_5"));
                break;
            // Font sizes change only where noted: 35 here and at step 9, 32 at step 7, and 45 for
            // the final line.
            case 6:
                _bubble.SetActive(true);
                _karagoz.SetFontSize(35);
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_6"));
                break;
            case 7:
                _karagoz.SetFontSize(32);
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_7"));
                break;
            case 8:
                _bubble.SetActive(false);
                RunTutAlfabetik();
                break;
            case 9:
                _bubble.SetActive(true);
                _karagoz.SetFontSize(35);
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_9"));
                break;
            case 10:
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_10"));
                break;
            case 11:
                _bubble.SetActive(false);
                RunTutKara();
                break;
            case 12:
                _bubble.SetActive(true);
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("tut_talk_12"));
                break;
            case 13:
                _bubble.SetActive(false);
                RunTutUnSelect();
                break;
            case 14:
                _bubble.SetActive(true);
                _finger.gameObject.SetActive(false);
                _karagoz.SetFontSize(45);
                _karagoz.Say(SmartLocalization.LanguageManager.Instance.GetTextValue("basarilar"));
                break;
            // Reached at step 15. The flag is set before Save so the file records the tutorial as
            // passed, and any later Start then removes the object at once.
            default:
                _karagoz.gameObject.SetActive(false);
                _bubble.SetActive(false);
                _finger.gameObject.SetActive(false);
                _isTutorialPassed = true;
                Save();
                Destroy(gameObject);
                break;
        }


    }
    /// <summary>
    /// Reads tiles straight from BoardManagerScript's static matrix, so the board must already
    /// exist at step 8. The path runs at first index 1 with the second index going from 6 down to
    /// 2, then along the first index from 2 to 5 and back to 3. The finger receives this as its
    /// whole target list.
    /// </summary>
    public void RunTutAlfabetik()
    {
        List<TileObject> tileArr = new List<TileObject>();
        tileArr.Add(BoardManagerScript._tileMatrix[1, 6]);
        tileArr.Add(BoardManagerScript._tileMatrix[1, 5]);
        tileArr.Add(BoardManagerScript._tileMatrix[1, 4]);
        tileArr.Add(BoardManagerScript._tileMatrix[1, 3]);
        tileArr.Add(BoardManagerScript._tileMatrix[1, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[2, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[3, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[4, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[5, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[4, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[3, 2]);
        _finger._targetList = tileArr;
    }
    /// <summary>
    /// Four tiles whose first index falls by one while the second rises by one, from (5, 2) to (2,
    /// 5).
    /// </summary>
    public void RunTutKara()
    {
        List<TileObject> tileArr = new List<TileObject>();
        tileArr.Add(BoardManagerScript._tileMatrix[5, 2]);
        tileArr.Add(BoardManagerScript._tileMatrix[4, 3]);
        tileArr.Add(BoardManagerScript._tileMatrix[3, 4]);
        tileArr.Add(BoardManagerScript._tileMatrix[2, 5]);
        _finger._targetList = tileArr;
    }
    /// <summary>
    /// Only two tiles, (4, 6) and (2, 6), which replace the previous path.
    /// </summary>
    public void RunTutUnSelect()
    {
        List<TileObject> tileArr = new List<TileObject>();
        tileArr.Add(BoardManagerScript._tileMatrix[4, 6]);
        tileArr.Add(BoardManagerScript._tileMatrix[2, 6]);
        _finger._targetList = tileArr;
    }

    /// <summary>
    /// Called only from Step's default case; write errors are not caught.
    /// </summary>
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Create(Application.persistentDataPath + "/_tutorials.dat");

        Data data = new Data();
        data.isTutorialPassed = _isTutorialPassed;

        bf.Serialize(file, data);
        file.Close();
    }
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/_tutorials.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits deserialization to the Data type; a file with any other type, or
            // an unreadable one, counts as a tutorial not passed.
            bf.Binder = new DataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/_tutorials.dat", FileMode.Open);

            Data data;
            try { data = (Data)bf.Deserialize(file); } catch (SerializationException) { _isTutorialPassed = false; return; }
            file.Close();

            _isTutorialPassed = data.isTutorialPassed;
        }
        else
        {
            _isTutorialPassed = false;
        }
    }
    [System.Serializable]
    class Data
    {
        public bool isTutorialPassed;
    }

    /// <summary>
    /// Restricts Load to the nested Data type by full name; any other type throws
    /// SerializationException, which Load handles.
    /// </summary>
    sealed class DataBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(Data).FullName)
            {
                return typeof(Data);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
