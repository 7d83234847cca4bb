/*
 * Asks once for a player name; once one is stored, any click opens the shop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{

    bool enteredName;

    [SerializeField] GameObject pressToPlayText;
    [SerializeField] GameObject enterNamePanel;
    [SerializeField] InputField nameInput;

    void Awake()
    {
        enteredName = PlayerPrefs.HasKey("name");
        SetActivation(enteredName);
    }

    public void Confirm()
    {

        // The name is URL-escaped because it becomes part of the leaderboard request path. It must
        // be longer than three escaped characters and is cut to six, e.g. skyrunner becomes
        // skyrun.
        string nameFix = WWW.EscapeURL(nameInput.text);

        if (nameFix.Length > 3)
        {
            string newName = nameFix.Substring(0, nameFix.Length > 6 ? 6 : nameFix.Length);
            Debug.Log(newName.Length);

            PlayerPrefs.SetString("name", newName);

            enteredName = true;
            SetActivation(enteredName);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (enteredName)
            {
                SceneManager.LoadScene("shop");
            }
        }
    }

    void SetActivation(bool e)
    {
        pressToPlayText.SetActive(e);
        enterNamePanel.SetActive(!e);
    }
}
