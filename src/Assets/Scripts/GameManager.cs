/*
 * Runs one level. On load it spawns the saved drone in its saved color, spawns the saved level's
 * prefab and gives the drone its height cap. A coroutine counts the level's time down once per
 * second and loses at zero. Win and Lose act only while state is play, so only the first result
 * counts; either one stops the drone, swaps in its result panel, settles coins and may show an ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField] DronesColors dc;

    [SerializeField] GameObject winGUI;
    [SerializeField] GameObject loseGUI;
    [SerializeField] Text timeLeftT;

    [SerializeField] GameObject gui;

    public gameState state;

    [SerializeField] Level[] levels;
    int lvlNum;

    float remainingTime;

    /// <summary>
    /// Static, so it can be read from any script; it is reassigned on each scene load.
    /// </summary>
    public static Level currentLevel;
    GameUI gUI;

    DroneController droneC;

    void Awake()
    {
        GameObject drone = Instantiate(dc.drones[PlayerPrefs.GetInt("currentDrone")]);
        MeshRenderer mr = drone.GetComponent<DroneManager>().mr;
        mr.materials[1].color = dc.colors[PlayerPrefs.GetInt("currentColor")];

        droneC = drone.GetComponent<DroneController>();

        gUI = FindObjectOfType<GameUI>();

        state = gameState.play;
        winGUI.SetActive(false);
        loseGUI.SetActive(false);

        lvlNum = PlayerPrefs.GetInt("level");
        currentLevel = levels[lvlNum];

        Instantiate(currentLevel.level);
        droneC.maxDroneHeight = currentLevel.maxDroneHeight;
    }

    void Start()
    {
        remainingTime = currentLevel.time;
        timeLeftT.text = remainingTime.ToString();

        StartCoroutine(UpdateTime());
    }

    IEnumerator UpdateTime()
    {
        // The loop ends once a win or loss changes state, which stops the countdown.
        while (state == gameState.play)
        {
            if (remainingTime <= 0)
            {
                Lose();
                timeLeftT.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(1);
            remainingTime--;
            timeLeftT.text = remainingTime.ToString();
        }
    }

    public void Win()
    {
        if (state == gameState.play)
        {
            // Seconds since the scene loaded are saved as the run time, and rounded for the
            // leaderboard.
            float t = Time.timeSinceLevelLoad;
            state = gameState.win;
            SaveManager.UnlockLevel(lvlNum, t);

            // Advancing the saved level makes reloading main play the next level; GameUI refuses
            // that reload once this passes the last level.
            PlayerPrefs.SetInt("level", lvlNum + 1);


            PlayerMove(false);

            timeLeftT.gameObject.SetActive(false);
            winGUI.SetActive(true);
            gUI.Win(lvlNum, Mathf.RoundToInt(t));
            GetComponent<CoinsManager>().OnLevelComplete(currentLevel.coins, true);

            gui.SetActive(false);

            FindObjectOfType<AdsManager>().OnWinLose();
        }
    }

    public void Lose()
    {
        if (state == gameState.play)
        {
            state = gameState.lose;

            PlayerMove(false);

            timeLeftT.gameObject.SetActive(false);
            loseGUI.SetActive(true);

            GetComponent<CoinsManager>().OnLevelComplete(0, false);



            gui.SetActive(false);

            FindObjectOfType<AdsManager>().OnWinLose();
        }
    }

    void PlayerMove(bool move)
    {
        FindObjectOfType<DroneController>().move = move;
    }

    public void UpMove(bool b)
    {
        droneC.Up(b);
    }

    public void DownMove(bool b)
    {
        droneC.Down(b);
    }
}
