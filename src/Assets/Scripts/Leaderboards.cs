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

    public void UpdateScore(int level, int time, Text t, Text t1)
    {
        Level l = levelsId[level];
        string adress = dreamloURL + l.privateCode + "/add/" + PlayerPrefs.GetString("name") + '/' + time;
        WWW www = new WWW(adress);
        StartCoroutine(ShowLeaderBoardsAfterUpdate(www, t, t1, level));
    }

    IEnumerator ShowLeaderBoardsAfterUpdate(WWW w, Text t, Text t1, int lvl)
    {
        yield return w;
        ShowLeaderboards(t, t1, lvl);
    }

    public void ShowLeaderboards(Text t, Text t1, int lvl)
    {
        string adress = dreamloURL + levelsId[lvl].publicCode + "/pipe-date/5";
        WWW www = new WWW(adress);

        StartCoroutine(showText(t, t1, www));
    }

    IEnumerator showText(Text nText, Text tText, WWW w)
    {
        yield return w;
        if (w.error == null)
        {
            nText.text = tText.text = string.Empty;
            string[] lines = w.text.Split(Environment.NewLine.ToCharArray());

            for (int i = 0, loc = lines.Length - 1; i < loc; i++)
            {
                string[] line = lines[i].Split('|');
                nText.text += line[0] + Environment.NewLine;
                tText.text += line[1] + Environment.NewLine;
            }
        }
    }
}
