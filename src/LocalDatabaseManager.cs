/*
 * Saves and reads small string and integer values in Unity's PlayerPrefs through static wrappers
 * that ignore empty keys. The readers return their result through an out parameter and fall back
 * to an empty string or zero.
 */
using LuaInterface;
using UnityEngine;

public class LocalDatabaseManager : Manager {
    public LocalDatabaseManager() {
    }

    public static void SetStringDatabase(string key, string value) {
        // An empty value is not stored, so whatever was saved before under the key stays as it
        // was.
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value)) {
            return;
        }
        PlayerPrefs.SetString(key, value);
    }

    public static void GetStringDatabase(string key, out string value) {
        if (string.IsNullOrEmpty(key)) {
            value = string.Empty;
            return;
        }
        value = PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SetIntDatabase(string key, int value) {
        if (string.IsNullOrEmpty(key)) {
            return;
        }
        PlayerPrefs.SetInt(key, value);
    }

    public static void GetIntDatabase(string key, out int value) {
        if (string.IsNullOrEmpty(key)) {
            value = 0;
            return;
        }
        value = PlayerPrefs.GetInt(key, 0);
    }

    public static bool ExistKey(string key) {
        return PlayerPrefs.HasKey(key);
    }
}
