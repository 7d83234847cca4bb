/*
 * Loads scenes from buttons, refusing main only when the saved level index has run past the saved
 * level times, and passes a win's time on to the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameUI : MonoBehaviour
{
    [SerializeField] Text leaderboardNames, leaderboardTimes;

    public void LoadScene(string name)
    {
        if (PlayerPrefs.GetInt("level") < Helper.getData.levels.Length || name != "main")
            SceneManager.LoadScene(name);
    }

    public void Win(int lvl, int t)
    {
        Leaderboards lb = FindObjectOfType<Leaderboards>();

        lb.UpdateScore(lvl, t, leaderboardNames, leaderboardTimes);
    }
}
