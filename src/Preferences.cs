/*
 * Holds the music, sound and language settings in a single persistent object. It reads them from
 * preferences.dat on Awake and writes them back on destroy and on quit. After loading, an empty
 * language code is replaced by the device culture when the localization manager supports it, or by
 * "tr" otherwise, and the chosen code is applied.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SmartLocalization;

public class Preferences : MonoBehaviour {
    [System.Serializable]
    class Data
    {
        public bool isMusicOn;
        public bool isSoundOn;

        public string langCode;
    }

    sealed class DataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(Data).FullName)
            {
                return typeof(Data);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
    
    string fileName = "preferences.dat";

    public static Preferences prefs;
    public bool isMusicOn;
    public bool isSoundOn;

    public string langCode;


    void Awake()
    {
        if (prefs == null)
        {
            DontDestroyOnLoad(gameObject);
            prefs = this;
        }
        else if (prefs != this)
        {
            Destroy(gameObject);
        }
        Load();
        #region tr
        // The code is empty here when no file was read or the saved code itself was empty.
        if (string.IsNullOrEmpty(langCode))
        {
            if (LanguageManager.Instance.GetDeviceCultureIfSupported() != null)
            {
                langCode = LanguageManager.Instance.GetDeviceCultureIfSupported().languageCode;
            }
            else
            {
                langCode = "tr";
            }
        }
        LanguageManager.Instance.ChangeLanguage(langCode);
        #endregion
    }
    void OnDestroy()
    {
        Save();
    }
    void OnApplicationQuit()
    {
        Save();
    }
    /// <summary>
    /// Nothing here is caught, so a failure to create or write the file propagates to the caller,
    /// including OnDestroy and OnApplicationQuit.
    /// </summary>
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Create(Application.persistentDataPath + "/" + fileName);

        Data data = new Data();
        data.isMusicOn = isMusicOn;
        data.isSoundOn = isSoundOn;
        data.langCode = langCode;

        bf.Serialize(file, data);
        file.Close();
    }
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new DataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open);
            // An empty or unreadable file is treated as having no settings.
            if (file.Length == 0) { file.Close(); return; }
            Data data;
            // A type rejected by DataBinder or a damaged file keeps the current field values;
            // exceptions of any other type propagate.
            try { data = (Data)bf.Deserialize(file); } catch (SerializationException) { return; }
            file.Close();

            isMusicOn = data.isMusicOn;
            isSoundOn = data.isSoundOn;
            langCode = data.langCode;
        }
    }
}
