/*
 * Editor-created asset for one level: its prefab, time limit, coin reward, height cap and
 * leaderboard codes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = nameof(Level))]
public class Level : ScriptableObject
{
    public string lvlName;
    public float time;
    public int coins;
    public float maxDroneHeight;

    public GameObject level;


    [Header("Dreamlo leaderboards")]
    public string publicCode;
    public string privateCode;


}
