/*
 * Static access to saved progress. A fresh save has three unset level times, owns only the first
 * color and drone, holds 600 coins and has no name. Each unlock reads the record, changes one
 * entry and writes it back.
 */
using UnityEngine;

public class SaveManager
{
    public static void Initialize()
    {

        jsonData jd = new jsonData()
        {
            levels = new float[3],
            colors = new bool[5] { true, false, false, false, false },
            drones = new bool[3] { true, false, false }
        };

        Helper.Save(jd);
        PlayerPrefs.SetInt("currentDrone", 0);
        PlayerPrefs.SetInt("currentColor", 0);

        PlayerPrefs.DeleteKey("name");
        PlayerPrefs.SetInt("coins", 600);
    }


    public static int currentLevel
    {
        get
        {
            jsonData jd = Helper.getData;
            for (int i = 0; i < jd.levels.Length; i++)
            {
                // A time of zero means unplayed, so the first zero marks the current level; if
                // there is none, the level count is returned.
                if (jd.levels[i] == 0) return i;
            }

            return jd.levels.Length;
        }

    }

    public static void UnlockDrone(int id)
    {
        jsonData jd = Helper.getData;
        jd.drones[id] = true;
        Helper.Save(jd);
    }

    public static void UnlockColor(int id)
    {
        jsonData jd = Helper.getData;
        jd.colors[id] = true;
        Helper.Save(jd);
    }

    public static void UnlockLevel(int lvl, float time)
    {
        jsonData jd = Helper.getData;
        float curTime = jd.levels[lvl];
        // Keeps the faster time, e.g. stored 42.5 and new 38.1 saves 38.1; a stored 0 always takes
        // the new time.
        jd.levels[lvl] = time < curTime || curTime == 0 ? time : curTime;
        Helper.Save(jd);
    }
}
