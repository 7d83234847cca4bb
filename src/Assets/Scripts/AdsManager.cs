/*
 * Shows a full-screen ad on a win or loss only once the cooldown t, counted down each frame, has
 * run out, then restarts the cooldown.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    float t;
    [SerializeField] float defaultAdTimeShow = 30;


    void Awake()
    {
        t = defaultAdTimeShow;

    }


    void Update()
    {
        t -= Time.deltaTime;
    }

    public void OnWinLose()
    {
        if (t <= 0)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
                t = defaultAdTimeShow;
            }
        }
    }

}
