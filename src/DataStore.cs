using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persists PlayerDataStore.GamesData as a binary file under persistentDataPath.
/// </summary>
public class DataStore
{
    /// <summary>
    /// Appended straight to persistentDataPath, so the leading slash must stay.
    /// </summary>
    public static string saveFilePath = "/ctd23.dat";

    public delegate void OnLoadFinishedEvent();
    public static event OnLoadFinishedEvent OnLoadFinished;

    /// <summary>
    /// Saves game svo data to save file on the device
    /// </summary>
    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing save.
        FileStream file = File.Create(Application.persistentDataPath + saveFilePath);

        PlayerData playerData = new PlayerData();
        playerData.GamesData = PlayerDataStore.GamesData;

        bf.Serialize(file, playerData);
        file.Close();
    }

    /// <summary>
    /// Loads game save data from save file on device
    /// </summary>
    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + saveFilePath))
        {
            Debug.Log("DATA STORE FILE EXISTS");

            BinaryFormatter bf = new BinaryFormatter();
            // The finally block closes the stream even when deserializing fails.
            FileStream file = File.Open(Application.persistentDataPath + saveFilePath, FileMode.Open);

            try
            {
                PlayerData playerData = (PlayerData)bf.Deserialize(file);

                PlayerDataStore.GamesData = playerData.GamesData;
            }
            catch (System.Exception e)
            {
                // a corrupt file, or one of an older format, starts an empty store
                Debug.Log("DATA STORE FILE NOT READ: " + e.Message);

                PlayerDataStore.GamesData = new Dictionary<string, GameData>();
            }
            finally
            {
                file.Close();
            }
        }
        else
        {
            Debug.Log("DATA STORE FILE DOES NOT EXIST");

            PlayerDataStore.GamesData = new Dictionary<string, GameData>();
        }

        Debug.Log("FINISHED LOADING");
        // Raised in every branch, so listeners also run after a missing or unreadable file.
        OnLoadFinished?.Invoke();
    }

    /// <summary>
    /// Resets game save data
    /// </summary>
    public static void Reset()
    {
        // Overwrites the saved file with an empty store.
        PlayerDataStore.GamesData = new Dictionary<string, GameData>();

        Save();
    }
}
