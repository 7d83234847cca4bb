/*
 * Clickable level marker whose mesh color shows whether it can be played.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public int level;
    public bool canPlay;


    public void UpdateColor(Color c)
    {
        GetComponent<MeshRenderer>().material.color = c;
    }
}
