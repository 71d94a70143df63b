// Stand-in for PlayerPrefsX, the int-array helper for PlayerPrefs: an array is kept under one key as comma-separated numbers.
using System;
using UnityEngine;

public static class PlayerPrefsX {
    public static void SetIntArray(string key, int[] values) => PlayerPrefs.SetString(key, string.Join(",", values));
    /// <summary>The array kept under key, or defaultValue when there is none.</summary>
    public static int[] GetIntArray(string key, int[] defaultValue) {
        string kept = PlayerPrefs.GetString(key);
        return kept == "" ? defaultValue : Array.ConvertAll(kept.Split(','), int.Parse);
    }
}
