/*
 * Editor-created asset holding one drone type's tunable flight values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = nameof(Drone))]
public class Drone : ScriptableObject
{
    public float speed, maxSpeed, minVerticalVelToSlowDown, verticalSlowDown, verticalSpeed, rotationAngle, rotationSmoothSpeed;

}
