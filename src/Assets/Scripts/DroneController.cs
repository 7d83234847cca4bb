/*
 * Flies the drone's rigidbody each physics step from keyboard axes plus the on-screen joystick.
 * Input becomes a horizontal force and a tilt around the starting yaw. Vertical speed is kept in
 * its own field, which the up and down flags change and which replaces the body's vertical
 * velocity. With move cleared, the body eases to rest.
 */
using UnityEngine;

public class DroneController : MonoBehaviour
{
    public Drone drone;

    float verticalVelocity;
    Transform tran;
    Rigidbody rb;

    public bool move;

    public bool up, down;

    public float maxDroneHeight;

    Joystick js;

    float startRot;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        tran = GetComponent<Transform>();
        js = FindObjectOfType<Joystick>();

        startRot = tran.localEulerAngles.y;
    }

    void Start()
    {
        move = true;
    }

    void FixedUpdate()
    {
        if (move)
        {
            Vector2 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) + js.input;
            Vector3 force = new Vector3(input.x * drone.speed * Time.deltaTime, 0, input.y * drone.speed * Time.deltaTime);


            // Vertical speed decays by verticalSlowDown per second and snaps to zero once within
            // minVerticalVelToSlowDown, so releasing up or down makes the drone settle in height.
            if (Mathf.Abs(verticalVelocity) > drone.minVerticalVelToSlowDown) verticalVelocity += (verticalVelocity < 0 ? drone.verticalSlowDown : -drone.verticalSlowDown) * Time.deltaTime;
            else verticalVelocity = 0;


            float relSpeed = rb.velocity.magnitude;
            // This is a drag on overall speed: above maxSpeed it shrinks by 5 units per second,
            // otherwise by 0.2.
            if (relSpeed > drone.maxSpeed) rb.velocity -= rb.velocity.normalized * Time.deltaTime * 5f;
            else if (relSpeed > drone.minVerticalVelToSlowDown) rb.velocity -= rb.velocity.normalized * Time.deltaTime * .2f;

            if (up) verticalVelocity += drone.verticalSpeed * Time.deltaTime;
            if (down) verticalVelocity -= drone.verticalSpeed * Time.deltaTime;

            rb.velocity = new Vector3(rb.velocity.x, verticalVelocity, rb.velocity.z);
            rb.AddForce(force);

            tran.rotation = Quaternion.Lerp(tran.rotation, Quaternion.Euler(new Vector3(input.y * drone.rotationAngle, startRot, -input.x * drone.rotationAngle)), drone.rotationSmoothSpeed * Time.deltaTime);
        }
        else
        {
            rb.velocity = Vector3.Lerp(rb.velocity, Vector3.zero, 8 * Time.deltaTime);
        }

        // препятствия
        if (tran.position.z < 2.55f)
        {
            // Below z 2.55 the velocity is forced to one unit per second forward, so the drone
            // cannot back past that line.
            rb.velocity = Vector3.forward;
        }

        // потолок
        if (tran.position.y > maxDroneHeight)
        {
            verticalVelocity = -5 * Time.deltaTime;
        }

    }

    public void Up(bool b)
    {
        up = b;
    }

    public void Down(bool b)
    {
        down = b;
    }
}
