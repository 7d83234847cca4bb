/*
 * Turns the shop camera at a steady ten degrees per second about the vertical axis.
 */
using UnityEngine;

public class ShopCamera : MonoBehaviour
{
    public float sensitivity;
    public float speed;
    [SerializeField] Transform tran;

    void FixedUpdate()
    {
        tran.eulerAngles += new Vector3(.0f, -1f) * Time.fixedDeltaTime * 10;
    }
}
