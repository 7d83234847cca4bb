/*
 * Asset listing drone prefabs and paint colors, indexed by the saved choices.
 */
using UnityEngine;


[CreateAssetMenu(menuName = nameof(DronesColors))]
public class DronesColors : ScriptableObject
{
    public GameObject[] drones;
    public Color[] colors;
}
