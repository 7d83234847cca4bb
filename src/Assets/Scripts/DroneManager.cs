/*
 * Turns the drone's trigger contacts into game events. A Win tag ends the level as won. A Ring
 * plays its pickup animation, then pays coins and is destroyed half a second later. Any other
 * trigger loses the level.
 */
using System.Collections;
using UnityEngine;

public class DroneManager : MonoBehaviour
{
    GameManager gm;
    CoinsManager cm;

    [SerializeField]
    int coinsBonusRing;

    public MeshRenderer mr;
    
    void Awake()
    {
        gm = FindObjectOfType<GameManager>();
        cm = gm.gameObject.GetComponent<CoinsManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Win")
        {
            gm.Win();
        }
        else if(other.tag == "Ring")
        {
            StartCoroutine(pickUp(other.gameObject));
        }
        else
        {
            gm.Lose();
        }
    }

    IEnumerator pickUp(GameObject other)
    {
        other.GetComponent<Animator>().SetTrigger("pickup");
        yield return new WaitForSeconds(.5f);
        cm.AddCoins(coinsBonusRing);
        Destroy(other);
    }
}
