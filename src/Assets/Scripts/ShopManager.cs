/*
 * Runs the shop scene. On start it marks each drone and color item as locked, unlocked or current
 * from the save and the selected indices. Buying spends saved coins and unlocks the item if the
 * player can afford it. Choosing an item moves the current marker and the saved selection, then
 * refreshes the shown drone model. The coin display refreshes after every purchase attempt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour
{
    [Header("Items")]
    [SerializeField] ShopItem[] droneItems;
    [SerializeField] ShopItem[] colorItems;

    DroneModelColorUpdate droneModelColorUpd;

    UpdateCoinsBatteryUI ucbui;


    void Awake()
    {
        ucbui = FindObjectOfType<UpdateCoinsBatteryUI>();
        droneModelColorUpd = GetComponent<DroneModelColorUpdate>();
        ucbui.UpdateUI();
    }

    void Start()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        jsonData jd = Helper.getData;

        UpdateItems(jd.drones, droneItems, PlayerPrefs.GetInt("currentDrone"));
        UpdateItems(jd.colors, colorItems, PlayerPrefs.GetInt("currentColor"));
    }

    void UpdateItems(bool[] unlocked, ShopItem[] items, int current)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Items and save arrays share indices, so the save needs at least as many entries as
            // there are items.
            if (!unlocked[i])
            {
                items[i].itemS = itemState.locked;
            }
            else
            {
                if (current == i) items[i].itemS = itemState.current;
                else items[i].itemS = itemState.unlocked;
            }

            items[i].UpdateUI();
        }
    }

    public void Buy(ShopItem shopI)
    {
        int money = PlayerPrefs.GetInt("coins");
        int cost = shopI.cost;

        // When coins fall short, nothing changes but the coin display, e.g. 500 coins against a
        // 600 cost leaves 500.
        if (money >= cost)
        {
            PlayerPrefs.SetInt("coins", money - cost);

            if (shopI.isDrone)
            {
                SaveManager.UnlockDrone(shopI.id);
            }
            else
            {
                SaveManager.UnlockColor(shopI.id);
            }

            // Buying only unlocks the item; it becomes current only when clicked again.
            shopI.itemS = itemState.unlocked;
            shopI.UpdateUI();
        }

        ucbui.UpdateUI();
    }

    public void ChangeCurrent(ShopItem shopI)
    {
        if (shopI.isDrone)
        {
            int curDrone = PlayerPrefs.GetInt("currentDrone");
            // The old current item is found by using the saved index as its position in the item
            // array, so item ids must match their array slots.
            droneItems[curDrone].itemS = itemState.unlocked;
            shopI.itemS = itemState.current;
            PlayerPrefs.SetInt("currentDrone", shopI.id);

            droneItems[curDrone].UpdateUI();
            shopI.UpdateUI();
        }
        else
        {
            int currentColor = PlayerPrefs.GetInt("currentColor");
            colorItems[currentColor].itemS = itemState.unlocked;
            shopI.itemS = itemState.current;
            PlayerPrefs.SetInt("currentColor", shopI.id);

            colorItems[currentColor].UpdateUI();
            shopI.UpdateUI();
        }

        droneModelColorUpd.UpdateDrone();
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
