/*
 * Shows only the saved drone model among the shop's drones and tints its second material with the
 * saved color; the shop calls UpdateDrone again after each selection change.
 */
using UnityEngine;

public class DroneModelColorUpdate : MonoBehaviour
{
    [SerializeField] Transform[] drones;
    [SerializeField] DronesColors dc;
    void Awake()
    {
        UpdateDrone();
    }

    public void UpdateDrone()
    {
        int droneInd = PlayerPrefs.GetInt("currentDrone");
        GameObject currentDrone = drones[droneInd].gameObject;

        for (int i = 0; i < drones.Length; i++)
        {
            if (droneInd != i)
                drones[i].gameObject.SetActive(false);
        }

        currentDrone.SetActive(true);


        MeshRenderer mr = currentDrone.GetComponent<MeshRenderer>();
        mr.materials[1].color = dc.colors[PlayerPrefs.GetInt("currentColor")];
    }
}
