/*
 * Keeps one persistent player record across scenes: health, gold, reached level, and an on/off
 * flag and a count for each of four features. The first Player to wake becomes the static instance
 * and loads the saved record, and later copies destroy their own game object. Changes reach disk
 * through Save. Save writes player.dat under the persistent data path and then asks a tagged
 * FBManager in the current scene, if there is one, to post the score. Load reads the file back
 * through a binder that accepts only the nested Data type.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class Player : MonoBehaviour
{
	#region private - variables
	/// <summary>
	/// Snapshot written to and read from player.dat. The level in play, the Facebook name and
	/// picture URL and the mix counter are not part of it, so they start from their defaults each
	/// session.
	/// </summary>
	[System.Serializable]
	private class Data
	{
        public int health { get; set; }
        public int gold { get; set; }
        public int currLevel { get; set; }

        public bool isFeatureMixEnable { get; set; }
        public int featureMixCount { get; set; }
        public bool isFeatureExtMoveEnable { get; set; }
        public int featureExtMoveCount { get; set; }
        public bool isFeatureLineBlasterEnable { get; set; }
        public int featureLineBlasterCount { get; set; }
        public bool isFeatureElfEnable { get; set; }
        public int featureElfCount { get; set; }
    }

    /// <summary>
    /// Any type name other than the nested Data's full name throws SerializationException, which
    /// Load catches and logs while leaving the fields at their current values.
    /// </summary>
    private sealed class DataBinder : SerializationBinder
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

    /// <summary>
    /// These defaults stay in place until Load finds a file; a missing or unreadable file keeps
    /// them.
    /// </summary>
    public int _health = 5;
    public int _gold = 10;
    public int _currLevel = 1;
    public int _playingLevelNo = -1;

    public bool _isFeatureMixEnable = false;
    public int _featureMixCount = 0;
    public bool _isFeatureExtMoveEnable = false;
    public int _featureExtMoveCount = 0;
    public bool _isFeatureLineBlasterEnable = false;
    public int _featureLineBlasterCount = 0;
    public bool _isFeatureElfEnable = false;
    public int _featureElfCount = 0;

    public Level _playingLevel;

    public string _fbname;
    public string _fbPicUrl;

    string fileName = "player.dat";

    /// <summary>
    /// Counts qualifying calls toward the next mix feature; it lives only in memory and is never
    /// saved.
    /// </summary>
    int _featureMixCounter = 0;
    #endregion

    #region public - static

    public static Player instance = null;

	void Awake()
	{
		if (Player.instance == null)
		{
			Player.instance = this;
            Load();
		}
		else
		{
			if (Player.instance != this)
			{
				Destroy(this.gameObject);
			}
		}
		DontDestroyOnLoad(this.gameObject);
	}
	#endregion
	#region public

	void Start()
	{
        // For the first instance this reads the same file that Awake already loaded.
        Load();
    }

    /// <summary>
    /// Grants one mix use for every five calls, up to a stored count of three. For example, with
    /// count 2 and counter 4, the next call makes the counter 5, raises the count to 3 and resets
    /// the counter; every later call returns at once. The new count reaches disk only on the next
    /// Save.
    /// </summary>
    public void IncreaseMixFeatureIfDeserve()
    {
        if (_featureMixCount >= 3)
        {
            return; 
        }
        _featureMixCounter++;
        if (_featureMixCounter >= 5)
        {
            _featureMixCount++;
            _featureMixCounter = 0;
        }
    }

	public bool IncreaseHealth()
	{
		// Health is capped by equality: at 5 the method returns false without saving.
		if (_health == 5)
		{
			return false;
		}
		_health = _health+1;
		Save();
		return true;
	}
    public bool DecreaseHealth()
	{
		// At 0 nothing changes, and false tells the caller no life was taken.
		if (_health == 0)
		{
            return false;
		}
		_health = _health-1;
        Save();
        return true;
	}
    public void SetCurrLevel(int currLevel)
    {
        _currLevel = currLevel;
        Save();
    }
	#endregion

	#region save and load
	/// <summary>
	/// Any failure in writing or posting is logged rather than thrown, so callers such as
	/// IncreaseHealth still return true.
	/// </summary>
	public void Save()
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Create(Application.persistentDataPath + "/" + fileName);

            Data data = new Data();
            data.health = _health;
            data.gold = _gold;
            data.currLevel = _currLevel;

            data.isFeatureMixEnable = _isFeatureMixEnable;
            data.featureMixCount = _featureMixCount;
            data.isFeatureExtMoveEnable = _isFeatureExtMoveEnable;
            data.featureExtMoveCount = _featureExtMoveCount;
            data.isFeatureLineBlasterEnable = _isFeatureLineBlasterEnable;
            data.featureLineBlasterCount = _featureLineBlasterCount;
            data.isFeatureElfEnable = _isFeatureElfEnable;
            data.featureElfCount = _featureElfCount;

            bf.Serialize(file, data);
            file.Close();

            // The FBManager of the current scene; the player outlives the scene it started in.
            GameObject FBManagerObject = GameObject.FindGameObjectWithTag("FBManager");
            // The score is posted only after serialization succeeded; a scene without the tagged
            // object just skips posting.
            if (FBManagerObject != null)
            {
                FBConnectManagerScript FBManager = (FBConnectManagerScript)FBManagerObject.GetComponent(typeof(FBConnectManagerScript));
                FBManager.PostScore();
            }
        }
        catch (System.Exception ex)
        {
            Logger.Log("Player CAN'T save! Ex:" + ex.Message);
        }
    }
    public void Load()
    {
        string path = Application.persistentDataPath + "/" + fileName;
        try
        {
            // Without a file, the defaults stay and only a log line is written.
            if (File.Exists(path))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new DataBinder();
                using FileStream file = File.Open(path, FileMode.Open);

                // A type rejected by DataBinder or a damaged file throws here, before any field is
                // assigned, so the catch below leaves all current values unchanged.
                Data data = (Data)bf.Deserialize(file);
                file.Close();

                _health = data.health;
                _gold = data.gold;
                _currLevel = data.currLevel;

                _isFeatureMixEnable = data.isFeatureMixEnable;
                _featureMixCount = data.featureMixCount;
                _isFeatureExtMoveEnable = data.isFeatureExtMoveEnable;
                _featureExtMoveCount = data.featureExtMoveCount;
                _isFeatureLineBlasterEnable = data.isFeatureLineBlasterEnable;
                _featureLineBlasterCount = data.featureLineBlasterCount;
                _isFeatureElfEnable = data.isFeatureElfEnable;
                _featureElfCount = data.featureElfCount;

                Logger.Log("Player Loaded level:" + data.currLevel);
            }
            else
            {
                    
                Logger.Log("Player CAN'T load!");
            }
        }
        catch (System.Exception ex)
        {
            Logger.Log("Player CAN'T load! Ex:" + ex.Message);
        }
    }
    #endregion
}
