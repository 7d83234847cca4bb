/*
 * One shop entry for a drone or a color, driving a button whose first two child texts show its
 * state. Clicking a locked item asks the shop to buy it. Clicking an unlocked one asks the shop to
 * make it current. Clicking the current one does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    Button interactableButton;
    Image img;
    Text infoT;
    Text costT;

    [SerializeField] Color unlockedCol;
    [SerializeField] Color lockedCol;
    [SerializeField] Color currentCol;



    public bool isDrone;
    public itemState itemS;

    public int cost;
    public int id;


    ShopManager sm;


    void Awake()
    {
        interactableButton = transform.GetChild(0).GetComponent<Button>();

        interactableButton.onClick.AddListener(delegate { OnButtonClick(); });

        img = interactableButton.image;

        Transform texts = interactableButton.transform;

        infoT = texts.GetChild(0).GetComponent<Text>();
        costT = texts.GetChild(1).GetComponent<Text>();

    }

    public void UpdateUI()
    {
        // The visuals change only here, so UpdateUI must run after any change to itemS; the cost
        // is shown only while the item is locked.
        Color c = new Color();
        string infoTxt = string.Empty;
        string costTxt = string.Empty;


        switch (itemS)
        {
            case itemState.locked:
                c = lockedCol; infoTxt = "BUY"; costTxt = cost.ToString();
                break;
            case itemState.current:
                c = currentCol; infoTxt = "CURRENT"; costTxt = string.Empty;
                break;
            case itemState.unlocked:
                c = unlockedCol; infoTxt = "UNLOCKED"; costTxt = string.Empty;
                break;
        }

        img.color = c;
        infoT.text = infoTxt;
        costT.text = costTxt;
    }

    public void OnButtonClick()
    {
        // The shop reference is looked up on the first click and reused after that.
        if (sm == null) sm = FindObjectOfType<ShopManager>();

        if (itemS == itemState.locked)
        {
            sm.Buy(this);
        }
        else if (itemS == itemState.unlocked)
        {
            sm.ChangeCurrent(this);
        }
    }
}
