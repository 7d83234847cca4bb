/*
 * Creates the starting save when none exists, then opens the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preloaded : MonoBehaviour
{
    void Awake()
    {
        if (!PlayerPrefs.HasKey("json"))
        {
            SaveManager.Initialize();
        }


        SceneManager.LoadScene("MainMenu");
    }
}
