/*
 * Keeps the music, sound and last-get-time settings in a JSON file under
 * Application.persistentDataPath. The file is loaded once by the static constructor and rewritten
 * in full whenever one of the three setters runs.
 */
using UnityEngine;
using System;
using System.Collections;
using MiniJSON;
using System.IO;
public class LocalSave
{
    public bool musicLock { get; set; }
    public bool soundLock { get; set; }
    public string lastGetTime { get; set; }
}
public static class LocalSaveService
{
    private static LocalSave localSave;
    private static string saveFileAddress;
    public static Action OnMusicLockChange = null;
    /// <summary>
    /// On first run the file is seeded from the bundled GameSettings/LocalSave text asset, then
    /// parsed into localSave. Only IOException is caught; if loading fails, localSave stays null
    /// and the property accessors throw.
    /// </summary>
    static LocalSaveService()
    {
        saveFileAddress = Application.persistentDataPath + "/LocalSave";
        try
        {
            if (!System.IO.File.Exists(saveFileAddress))
            {
                string stString = Resources.Load<TextAsset>("GameSettings/LocalSave").text;
                Tools.WriteStringToFile(saveFileAddress, stString);
            }
            IDictionary dic = (IDictionary)Json.Deserialize(Tools.ReadStringFromFile(saveFileAddress));
            localSave = (LocalSave)ValueParse.ParseJsonToClass(typeof(LocalSave), dic);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }

    }

    public static bool MusicLock
    {
        get { return localSave.musicLock; }
        set
        {
            localSave.musicLock = value;
            SaveSettingToFile();
            // The callback runs after the file is written, so listeners read the new value.
            if (OnMusicLockChange != null)
            {
                OnMusicLockChange();
            }
        }
    }

    public static bool SoundLock
    {
        get { return localSave.soundLock; }
        set { localSave.soundLock = value; SaveSettingToFile(); }
    }

    public static string LastGetTime
    {
        get { return localSave.lastGetTime; }
        set
        {
            localSave.lastGetTime = value;
            SaveSettingToFile();
        }
    }
    private static void SaveSettingToFile()
    {
        // Serializes the whole LocalSave object each time, overwriting the previous file.
        Tools.WriteStringToFile(saveFileAddress, Json.Serialize(ValueParse.ParseClassToJson(localSave)));
    }
}
