// Stands in for ZRand's ZPlayerPrefs (encrypted PlayerPrefs): a plain pass-through to PlayerPrefs.
using UnityEngine;

// PlayfabApiCalls calls ZPlayerPrefs without `using ZRand;`, so the class lives in the global namespace.
public static class ZPlayerPrefs
{
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}

namespace ZRand
{
    // UIController imports the namespace; a namespace needs one type.
    internal class ZRandNamespace { }
}
