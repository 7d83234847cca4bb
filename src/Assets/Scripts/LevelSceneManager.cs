/*
 * Level map. The first level without a saved time is the current one: earlier levels are green and
 * playable, the current one is white and playable, and later ones are red and locked. Clicking a
 * playable marker selects it and sends the navmesh agent there. Play stores the selection and
 * loads the main scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSceneManager : MonoBehaviour
{

    [SerializeField] LevelButton[] levelButtons;

    [SerializeField] NavMeshAgent nma;

    int currentLvl;
    int selectedLvl;

    [SerializeField] Text levelN;
    [SerializeField] Text recordLevelTime;

    void Awake()
    {
        currentLvl = SaveManager.currentLevel;

        // When every level is done, currentLevel equals the level count, so the selection clamps
        // to the last button; with 3 buttons, 3 becomes 2.
        selectedLvl = currentLvl < levelButtons.Length ? currentLvl : levelButtons.Length - 1;

        // Places the agent at the selected marker at once rather than walking it there.
        nma.nextPosition = levelButtons[selectedLvl].transform.position;

        UpdateLevelButtons();




        UpdateUI();

    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(r, out RaycastHit rh))
            {

                LevelButton lb = rh.collider.GetComponent<LevelButton>();
                if (lb != null && lb.canPlay)
                {
                    selectedLvl = lb.level;

                    nma.SetDestination(lb.transform.position);

                    UpdateUI();
                }
            }
        }
    }

    void UpdateLevelButtons()
    {

        for (int i = 0; i < levelButtons.Length; i++)
        {
            Color c = new Color();
            if (currentLvl > i)
            {
                levelButtons[i].canPlay = true;
                c = Color.green;

            }
            else if (i > currentLvl)
            {
                levelButtons[i].canPlay = false;
                c = Color.red;
            }
            else
            {
                levelButtons[i].canPlay = true;
                c = Color.white;
            }

            levelButtons[i].UpdateColor(c);
        }
    }

    void UpdateUI()
    {
        StartCoroutine(UpdateUIE());
    }


    IEnumerator UpdateUIE()
    {
        yield return new WaitForSeconds(.3f);

        levelN.text = (selectedLvl + 1).ToString();

        // A level counts as completed when it comes before the current one, and only then is its
        // best time read from the save and shown to three decimals.
        bool isCompleted = currentLvl > selectedLvl;

        recordLevelTime.text = isCompleted ? Helper.getData.levels[selectedLvl].ToString("0.000") : string.Empty;

    }

    public void Play()
    {
        PlayerPrefs.SetInt("level", selectedLvl);
        SceneManager.LoadScene("main");
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
