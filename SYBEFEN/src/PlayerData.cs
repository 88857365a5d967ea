/*
 * Stores player progress objects as JSON strings in PlayerPrefs. The key depends on the data type.
 * Level data gets one key per LevelId, while refresh item data shares a single fixed key.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

public class PlayerData {
    private const string PLAYER_LEVEL_DATA_KEY = "p_lvl_data_";
    private const string PLAYER_REFRESH_ITEM_DATA_KEY = "p_refresh_data_";

    public enum DataType {
        LevelData,
        RefreshItemData
    }

    public class Data { }

    public class PlayerLevelData : Data {
        public string LevelId;
        public int Stars;
        public int Score;
        public int PreviousScore;
        public bool HasReachedBoss;
        public bool Locked = true;
    }

    public class PlayerRefreshItemData : Data {
        public DateTime? EnergyRefreshTime;
        public DateTime? PresentRefreshTime;
    }

    public static void SaveData<T>(T dataToSave) where T : Data {
        string key = GetKey(dataToSave);

        string jsonString = JsonConvert.SerializeObject(dataToSave);
        PlayerPrefs.SetString(key, jsonString);
        PlayerPrefs.Save();
    }

    public static T LoadData<T>() where T : Data, new() {
        return LoadData<T>(null);
    }

    public static T LoadData<T>(object extraInfo) where T : Data, new() {
        var result = new T();
        // The level id passed as extraInfo is needed before the key can be built.
        if (typeof(T) == typeof(PlayerLevelData)) {
            (result as PlayerLevelData).LevelId = (string) extraInfo;
        }

        string loadedDataJson = PlayerPrefs.GetString(GetKey(result));

        // When nothing is stored, the fresh object is returned, so level data starts with Locked
        // set to true and a score of zero. Stored JSON replaces that object entirely.
        if (loadedDataJson != null && loadedDataJson != string.Empty) {
            result = JsonConvert.DeserializeObject<T>(loadedDataJson);
        }

        return result;
    }

    private static string GetKey<T>(T obj) where T : Data {
        if (typeof(T) == typeof(PlayerLevelData)) {
            return PLAYER_LEVEL_DATA_KEY + (obj as PlayerLevelData).LevelId;
        }
        if (typeof (T) == typeof (PlayerRefreshItemData)) {
            return PLAYER_REFRESH_ITEM_DATA_KEY;
        }

        // Any type other than the two known ones gets a null key.
        return null;
    }
}
