/*
 * Tracks coins for one level: AddCoins writes the saved total at once and adds to this level's
 * count, and the end-of-level call shows that count on the win or lose text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsManager : MonoBehaviour
{
    [Header("Texts")]
    [SerializeField] Text coinsWinBonus;
    [SerializeField] Text coinsLoseBonus;

    int startCoins;
    public int earnedCoins;

    UpdateCoinsBatteryUI ucbi;


    void Awake()
    {
        ucbi = FindObjectOfType<UpdateCoinsBatteryUI>();

        startCoins = PlayerPrefs.GetInt("coins");
    }


    public void AddCoins(int c)
    {
        int currentC = PlayerPrefs.GetInt("coins");
        PlayerPrefs.SetInt("coins", currentC + c);
        earnedCoins += c;
        ucbi.UpdateUI();
    }

    public void OnLevelComplete(int c, bool win)
    {
        // A loss adds no bonus, but the shown figure still includes any ring pickups made before
        // it.
        if (win)
        {
            AddCoins(c);
        }

        (win ? coinsWinBonus : coinsLoseBonus).text = "+" + earnedCoins;
    }
}
