/*
 * Each late frame, eases the camera toward the target plus a fixed offset, and follows the scene's
 * drone controller when no target is assigned.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] Vector3 offset;
    [SerializeField] float smoothSpeed;

    [SerializeField] Transform target;

    Transform camT;

    void Start()
    {
        if (target == null) target = FindObjectOfType<DroneController>().transform;

        camT = GetComponent<Transform>();
    }

    void LateUpdate()
    {
        Vector3 dPos = target.position + offset;

        // The lerp factor moves a share of the remaining gap each frame, e.g. smoothSpeed 5 at
        // 0.02 s closes 10%.
        camT.position = Vector3.Lerp(camT.position, dPos, smoothSpeed * Time.deltaTime);
    }
}
