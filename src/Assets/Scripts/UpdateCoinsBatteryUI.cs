/*
 * Shows the saved coin total in a text field, at load and whenever another script asks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoinsBatteryUI : MonoBehaviour
{
    [SerializeField] Text coinsT;


    void Awake()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        coinsT.text = PlayerPrefs.GetInt("coins").ToString();
    }
}
