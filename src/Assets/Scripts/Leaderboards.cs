/*
 * Posts a level's run time to an online leaderboard, then fills two text fields with that board's
 * names and times. Each level asset holds one code for adding scores and one for reading them. The
 * object survives scene loads, so its request coroutines keep running across them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Leaderboards : MonoBehaviour
{
    [SerializeField] Level[] levelsId;

    [SerializeField] string dreamloURL = "http://dreamlo.com/lb/";


    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void UpdateScore(int level, int time, Text nText, Text tText)
    {
        Level l = levelsId[level];
        // The player's saved name and the whole-second time become path segments of the add
        // request.
        string adress = dreamloURL + l.privateCode + "/add/" + PlayerPrefs.GetString("name") + '/' + time;
        WWW www = new WWW(adress);
        StartCoroutine(ShowLeaderBoardsAfterUpdate(www, nText, tText, level));
    }

    IEnumerator ShowLeaderBoardsAfterUpdate(WWW w, Text nText, Text tText, int lvl)
    {
        yield return w;
        ShowLeaderboards(nText, tText, lvl);
    }

    public void ShowLeaderboards(Text nText, Text tText, int lvl)
    {
        string adress = dreamloURL + levelsId[lvl].publicCode + "/pipe-date/5";
        WWW www = new WWW(adress);

        StartCoroutine(showText(nText, tText, www));
    }

    IEnumerator showText(Text nText, Text tText, WWW w)
    {
        yield return w;
        if (w.error == null)
        {
            nText.text = tText.text = string.Empty;
            string[] lines = w.text.Split(Environment.NewLine.ToCharArray());

            // The last split piece is skipped; each other line's first two pipe-separated fields
            // fill the names and times.
            for (int i = 0, loc = lines.Length - 1; i < loc; i++)
            {
                string[] line = lines[i].Split('|');
                nText.text += line[0] + Environment.NewLine;
                tText.text += line[1] + Environment.NewLine;
            }
        }
    }
}
