/*
 * Saves and loads the progress record as JSON under one preference key; each read of getData
 * parses a fresh copy.
 */
using UnityEngine;

public static class Helper
{
    public static void Save(jsonData jd)
    {
        string json = JsonUtility.ToJson(jd);
        PlayerPrefs.SetString("json", json);
        
        Debug.Log(json);
    }

    public static jsonData getData => JsonUtility.FromJson<jsonData>(PlayerPrefs.GetString("json"));
}
